/*
 * Holds a JSON array node as an ordered list of child nodes, with indexers, removal, enumeration,
 * text rendering and binary serialization. Reads at an out-of-range index or any string key return
 * a lazy creator bound to this array instead of failing, while writes there append to the end.
 */
using UnityEngine;

using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
/* * * * *
 * A simple JSON Parser / builder
 * ------------------------------
 *
 * It mainly has been written as a simple JSON parser. It can build a JSON string
 * from the node-tree, or generate a node tree from any valid JSON string.
 *
 * * * * */

namespace SimpleJSON
{
public class JSONArray : JSONNode, IEnumerable 
{
	private List<JSONNode> m_List = new List<JSONNode>();
	public JSONArray()
	{
	}

	public override JSONNode this[int aIndex] 
	{ 
		get
		{
			// Any index outside 0..Count-1 yields a placeholder tied to this array rather than
			// throwing.
			if (aIndex<0 || aIndex >= m_List.Count)
				return new JSONLazyCreator(this);
			return m_List[aIndex]; 
		}
		set 
		{ 
			// Out-of-range writes, negative ones included, append: a[10] = x on an empty array
			// stores x at index 0.
			if (aIndex<0 || aIndex >= m_List.Count)
				m_List.Add(value);
			else
				m_List[aIndex] = value; 
		}
	}

	/// <summary>
	/// Keys are ignored: reads give a placeholder and writes append.
	/// </summary>
	public override JSONNode this[string aKey] 
	{ 
		get{ return new JSONLazyCreator(this); }
		set{ m_List.Add(value); }
	}

	public override int Count
	{
		get { return m_List.Count; }
	}

	public override void Add(string aKey, JSONNode aItem)
	{
		m_List.Add(aItem);
	}
	
	public override JSONNode Remove(int aIndex)
	{
		// Returns null for an invalid index, otherwise the node that was removed.
		if (aIndex < 0 || aIndex >= m_List.Count)
			return null;
		JSONNode tmp = m_List[aIndex];
		m_List.RemoveAt(aIndex);
		return tmp;
	}

	public override JSONNode Remove(JSONNode aNode) 
	{
		// Returns its argument whether or not it was in the list.
		m_List.Remove(aNode);
		return aNode;
	}
	 
	public override IEnumerable<JSONNode> Childs { 
		get { 
			foreach(JSONNode N in m_List)
				yield return N; 
		} 
	}
	public IEnumerator GetEnumerator() { 
		foreach(JSONNode N in m_List) 
			yield return N; 
	}
	public override string ToString ()
	{
		string tmp = "[ ";
		foreach (JSONNode N in m_List)
		{
			// A length above 2 means an element already follows "[ ", so commas go only between
			// elements; an empty array renders "[  ]".
			if (tmp.Length > 2)
				tmp += ", ";
			tmp += N.ToString();
		}
		tmp += " ]";
		return tmp;
	}
	public override string ToString (string aPrefix)
	{
		string tmp = "[ ";
		foreach (JSONNode N in m_List)
		{
			// Each element goes on its own line, indented three spaces past aPrefix, with nested
			// nodes receiving the deeper prefix.
			if (tmp.Length > 3)
				tmp += ", ";
			tmp += "\n" + aPrefix + "   ";
			tmp += N.ToString(aPrefix+"   ");
		}
		tmp += "\n" + aPrefix + "]";
		return tmp;
	}
	public override void Serialize (System.IO.BinaryWriter aWriter) 
	{
		// Writes the tag byte, then the child count as a four-byte int, then each child
		// recursively, so a reader knows how many children follow.
		aWriter.Write((byte)JSONBinaryTag.Array);
		aWriter.Write(m_List.Count);
		for (int i = 0; i < m_List.Count; i++)
		{
			m_List[i].Serialize(aWriter);
		}
	}
}
}
