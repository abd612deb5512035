/*
 * Stack-backed pool that a factory fills in batches of the creation count. Construction creates
 * one batch, Pop returns the most recently pushed item and creates another batch when empty, and
 * Push returns items.
 */
using System.Collections;
using System.Collections.Generic;
using System;

public class CObjectPool<T> where T : class
{
	int _creationCount;
	Func<T> _createFunction;
	Stack<T> _stack = new Stack<T>();

	public CObjectPool(int creationCount, Func<T> createFunction)
	{
		_creationCount = creationCount;
		_createFunction = createFunction;
		_stack = new Stack<T>(_creationCount);
		Allocate();
	}

	#region 프로퍼티.
	public int Count
	{
		get { return _stack.Count; }
	}

	public int CreationCount
	{
		get { return _creationCount; }
	}
	#endregion
	
	public void Allocate()
	{
		for (int i = 0; i < _creationCount; ++i )
			_stack.Push(_createFunction());
	}

	public T Pop()
	{
		// With a creation count of zero or less nothing is added, so Stack.Pop throws
		// InvalidOperationException.
		if( _stack.Count <= 0 )
			Allocate();
		return _stack.Pop();
	}

	public void Push(T pushObject)
	{
		_stack.Push(pushObject);
	}
}
