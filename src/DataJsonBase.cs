/*
 * Serializable wrapper holding a JSON document's top-level Data array.
 */
using System;

[Serializable]
public class DataJsonBase<T>
{
    public T[] Data;
}
