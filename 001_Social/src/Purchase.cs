/*
 * Base for one store transaction: subclasses override Execute as a coroutine, and callers then
 * read Success and Message.
 */
using System;
using UnityEngine;

public abstract class Purchase
{
	public bool Success { get; protected set; }

	public string Message { get; protected set; }

	public virtual Coroutine Prepare()
	{
		throw new Exception("Prepare must be overriden");
	}

	public virtual Coroutine Execute()
	{
		throw new Exception("Execute must be overriden");
	}
}
