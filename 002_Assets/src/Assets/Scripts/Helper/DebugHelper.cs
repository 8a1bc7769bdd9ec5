/*
 * Static helpers that format arrays, vectors and rects as parenthesised, comma-separated strings,
 * either returned or written with Debug.Log.
 */
using UnityEngine;

public class DebugHelper
{
	public DebugHelper()
	{
	}

	//打印数组
	public static void logArray<T>(T[] a)
	{
		// A null array logs nothing, and an empty one logs "()".
		if (a == null)
			return;

		string str = "(";
		for (int i = 0; i < a.Length; i++)
		{
			// A null element throws here.
			str += a[i].ToString();

			if (i != a.Length - 1)
			{
				str += ", ";
			}
		}

		str += ")";

		Debug.Log(str);
	}

	//数组转字符串
	public static string arrayToString<T>(T[] a)
	{
		if (a == null)
			return "NULL";

		string str = "(";
		for (int i = 0; i < a.Length; i++)
		{
			str += a[i].ToString();

			if (i != a.Length - 1)
			{
				str += ", ";
			}
		}

		str += ")";

		return str;
	}

	//打印物体数组的名字
	public static void logNames(Object[] objects)
	{	
		string str = "(";

		foreach (Object o in objects)
		{
			str += o.name;

			// Compares by reference with the last element, so an earlier entry that is the same
			// object as the last also gets no separator.
			if (o != objects[objects.Length - 1])
			{
				str += ", ";
			}
		}

		str += ")";

		Debug.Log(str);
	}

	//打印Vector3
	public static void logVector3 (Vector3 vec)
	{
		Debug.Log(vec3toStr(vec));
	}

	//Vector3转String
	public static string vec3toStr (Vector3 vec)
	{
		// Numbers use default float formatting, for example (1, 2.5, 0).
		return "(" + vec.x + ", " + vec.y + ", " + vec.z + ")";
	}

	//Vector3Array转String
	public static string vec3Array2str(Vector3[] vecs)
	{
		if (vecs == null)
			return "NULL";

		string str = "(";
		for (int i = 0; i < vecs.Length; i++)
		{
			str += vec3toStr(vecs[i]);
			
			if (i != vecs.Length - 1)
			{
				str += ", ";
			}
		}
		str += ")";
		
		return str;
	}


	//打印Vector2
	public static void logVector2 (Vector2 vec)
	{
		Debug.Log(vec2toStr(vec));
	}

	//Vector2转String
	public static string vec2toStr (Vector2 vec)
	{
		// Example: (3, 4) for x 3 and y 4.
		return "(" + vec.x + ", " + vec.y + ")";
	}

	//Vector2Array转String
	public static string vec2Array2str(Vector2[] vecs)
	{
		if (vecs == null)
			return "NULL";
		
		string str = "(";
		for (int i = 0; i < vecs.Length; i++)
		{
			str += vec2toStr(vecs[i]);
			
			if (i != vecs.Length - 1)
			{
				str += ", ";
			}
		}
		str += ")";
		
		return str;
	}


	//logRect
	public static void logRect(Rect r)
	{
		Debug.Log(rect2str(r));
	}

	//rect 2 string
	public static string rect2str(Rect r)
	{
		// Example: Rect(1, 2, 3, 4) gives "((x1, y2); (w3, h4))".
		return "((x" + r.x + ", y" + r.y + "); (w" + r.width + ", h" + r.height + "))";
	}

	//rects 2 string
	public static string rectArray2str(Rect[] rects)
	{
		if (rects == null)
			return "NULL";

		string str = "(";
		for (int i = 0; i < rects.Length; i++)
		{
			str += rect2str(rects[i]);
			
			if (i != rects.Length - 1)
			{
				str += ", ";
			}
		}
		str += ")";
		
		return str;
	}


}
