using System;
using System.Collections.Generic;

/// <summary>
/// Collection extensions the code calls without naming a class: tips.GetRandom() (EnemySearch),
/// Items.Random() on the storage's Dictionary&lt;int, ShopItemDTO&gt; (ShopModel.GetRandomItem), and
/// Add on an IEnumerable&lt;SubscribtionDTO&gt; query (PaymentsSystem.UpdateSubscription). Not written yet.
/// </summary>
public static class CollectionExtensions
{
	public static T GetRandom<T>(this T[] array)
	{
		throw new NotImplementedException();
	}

	public static TValue Random<TKey, TValue>(this Dictionary<TKey, TValue> dictionary)
	{
		throw new NotImplementedException();
	}

	public static void Add(this IEnumerable<SubscribtionDTO> source, SubscribtionDTO item)
	{
		throw new NotImplementedException();
	}
}
