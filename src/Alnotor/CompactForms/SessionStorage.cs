/*
 * Key/value store guarded by a lock on its dictionary, so several threads can use it. Storing null
 * removes the key and a missing key reads as null, so a key set to null looks the same as one
 * never set.
 */
using System;
using System.Collections.Generic;

namespace Alnotor.CompactForms
{
  /// <summary>Общее хранилище ключ/значение формы и BaseForm; null удаляет ключ.</summary>
  public class SessionStorage
  {
    private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

    public object this[string key]
    {
      get
      {
        lock (_values)
          return _values.TryGetValue(key, out var value) ? value : null;
      }
      set
      {
        lock (_values)
        {
          if (value == null)
            _values.Remove(key);
          else
            _values[key] = value;
        }
      }
    }

    /// <summary>
    /// True only for keys holding a non-null value, since null values are never kept.
    /// </summary>
    public bool Contains(string key)
    {
      lock (_values)
        return _values.ContainsKey(key);
    }

    public bool GetBoolean(string key, bool defaultValue)
    {
      var value = this[key];
      // Convert.ToBoolean turns "True" or 1 into true; a value it can't convert throws instead of
      // giving the default.
      return value == null ? defaultValue : Convert.ToBoolean(value);
    }

    public string GetString(string key)
    {
      return this[key]?.ToString();
    }
  }
}
