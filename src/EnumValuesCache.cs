/*
 * Copies an enum's values into a typed array once, so indexing and Count avoid repeated
 * Enum.GetValues calls and boxing.
 */
using System;


public class EnumValuesCache<T> where T : struct, System.IConvertible {
    private T[] values;

    public EnumValuesCache() {
     // Throws for a struct T that is not an enum.
     if (!typeof(T).IsEnum) {
      throw new ArgumentException("T must be an enumerated type");
     }

     Array temp = Enum.GetValues(typeof(T));
     values = new T[temp.Length];
     for (int i = 0; i < temp.Length; i++) {
      values[i] = (T)temp.GetValue(i);
     }
    }

    public T this[int i] {
     get {
            return values[i];
        }
    }

    public int Count {
     get {
            return values.Length;
        }
    }
}
