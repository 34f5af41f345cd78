using System;

/// <summary>
/// A slot that ScrollBehaviour.AddSingleSlot fills with one element: (newSlot as IScroll&lt;T&gt;).Init(dto, args).
/// The implementations in src declare Init(T, object[] args = null, Action callback = null).
/// </summary>
public interface IScroll<T>
{
	void Init(T dto, object[] args = null, Action callback = null);
}
