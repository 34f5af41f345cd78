using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

/// <summary>
/// Type lookups for the MessageDispatcher.
/// </summary>
public static class Reflections
{
	/// <summary>
	/// Concrete, non-generic-definition subclasses of T from T's assembly and every loaded
	/// assembly that references it; ordered by assembly (T's first), then by full name.
	/// </summary>
	public static IEnumerable<Type> GetSubclassesOf<T>()
	{
		Assembly home = typeof(T).Assembly;
		string homeName = home.GetName().Name;
		List<Assembly> assemblies = new List<Assembly> { home };
		foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
		{
			if (asm != home && !asm.IsDynamic && asm.GetReferencedAssemblies().Any(a => a.Name == homeName))
			{
				assemblies.Add(asm);
			}
		}
		List<Type> result = new List<Type>();
		foreach (Assembly asm in assemblies)
		{
			result.AddRange(LoadableTypes(asm)
				.Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && t.IsSubclassOf(typeof(T)))
				.OrderBy(t => t.FullName, StringComparer.Ordinal));
		}
		return result;
	}

	/// <summary>
	/// Instance and static, public and non-public methods declared by the type itself.
	/// </summary>
	public static MethodInfo[] GetMethods(Type type)
	{
		return type.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
	}

	static IEnumerable<Type> LoadableTypes(Assembly asm)
	{
		try
		{
			return asm.GetTypes();
		}
		catch (ReflectionTypeLoadException e)
		{
			return e.Types.Where(t => t != null);
		}
	}
}
