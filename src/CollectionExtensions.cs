using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Collection extensions the code calls without naming a class: tips.GetRandom() (EnemySearch),
/// Items.Random() on the storage's Dictionary&lt;int, ShopItemDTO&gt; (ShopModel.GetRandomItem), and
/// Add on an IEnumerable&lt;SubscribtionDTO&gt; query (PaymentsSystem.UpdateSubscription).
/// Add stays unwritten: its only caller, UpdateSubscription, has no caller, and adds to a lazy query.
/// </summary>
public static class CollectionExtensions
{
	static readonly System.Random random = new System.Random();

	public static T GetRandom<T>(this T[] array)
	{
		return array[random.Next(array.Length)];
	}

	public static TValue Random<TKey, TValue>(this Dictionary<TKey, TValue> dictionary)
	{
		return dictionary.Values.ElementAt(random.Next(dictionary.Count));
	}

	public static void Add(this IEnumerable<SubscribtionDTO> source, SubscribtionDTO item)
	{
		throw new NotImplementedException();
	}
}
