/*
 * Provides a singly linked chain in which each Decorator<T> node points to the next one and a
 * DecoratorConnector<T> owns the head. Connect inserts a node directly after the head,
 * RemoveConnect unlinks by reference, and IsConnect tests whether a node can be reached after the
 * head.
 */
using UnityEngine;

namespace TELRATO
{
	public class Decorator<T> where T : class
	{
	    protected T _next;
	
	    public Decorator()
	    {
	        _next = default(T);
	    }
	
	    public T GetNext()
	    {
	        return _next;
	    }
	
	    public void SetNext(T pNext)
	    {
	        _next = pNext;
	    }
	}


	public class DecoratorConnector<T> where T : Decorator<T>
	{
	    public T _Head { get; protected set; }
	
	    public DecoratorConnector()
	    {
	        _Head = default(T);
	    }
	
		//  Decorator 객체를 생성한다.
	    public void Create(T head)
	    {
	        _Head = head;
	        _Head.SetNext(default(T));
	    }
	
	
		//  Decorator 객체를 소멸시킨다.
	    public void Release()
	    {
	        _Head.SetNext(default(T));
	        _Head = default(T);
	    }
	
	
		//  Decorator를 연결한다.
	    public virtual void Connect(T decorator)
		{
			// Insertion right after the head reverses order: Connect(A) then Connect(B) gives Head
			// -> B -> A.
			decorator.SetNext(_Head.GetNext());
			_Head.SetNext(decorator);
	    }


		public void RemoveConnect(T decorator)
		{
			if(decorator != null)
			{
				// Only next links are compared, so the head itself can never be removed or
				// reported as connected.
				for(var dec = _Head; dec != null; dec = dec.GetNext())
				{
					if(dec.GetNext() == decorator)
					{
						dec.SetNext(dec.GetNext().GetNext());
					}
				}
			}
		}


	    public bool IsConnect(T decorator)
		{
			if(decorator != null)
			{
				for(var dec = _Head; dec != null; dec = dec.GetNext())
				{
					if(dec.GetNext() == decorator)
					{
						return true;
					}
				}
			}

			return false;
	    }
	}
}
