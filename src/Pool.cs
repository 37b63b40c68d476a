using System;

/// <summary>
/// Reusable items, the valid ones kept at the front. New hands out the first free item, allocating
/// it the first time; CleanUp moves the items that fail validate out of the valid range.
/// </summary>
public sealed class Pool<T> where T : class
{
    readonly bool resizes;
    readonly Predicate<T> validate;
    readonly Func<T> allocate;
    T[] items;

    /// <summary>Number of valid items, at indices 0 to ValidCount - 1.</summary>
    public int ValidCount { get; private set; }

    public Pool(int initialSize, bool resizes, Predicate<T> validate, Func<T> allocate)
    {
        items = new T[initialSize];
        this.resizes = resizes;
        this.validate = validate;
        this.allocate = allocate;
    }

    /// <summary>Gets the valid item at the given index.</summary>
    public T this[int index]
    {
        get
        {
            if (index < 0 || index >= ValidCount)
                throw new IndexOutOfRangeException();
            return items[index];
        }
    }

    /// <summary>Hands out a free item; a full pool grows when it resizes and throws otherwise.</summary>
    public T New()
    {
        if (ValidCount == items.Length)
        {
            if (!resizes)
                throw new InvalidOperationException("The pool is full.");
            Array.Resize(ref items, Math.Max(1, items.Length * 2));
        }
        if (items[ValidCount] == null)
            items[ValidCount] = allocate();
        return items[ValidCount++];
    }

    /// <summary>Keeps the items that pass validate at the front, in order, and frees the rest.</summary>
    public void CleanUp()
    {
        int valid = 0;
        for (int i = 0; i < ValidCount; i++)
        {
            if (!validate(items[i]))
                continue;
            T item = items[i];
            items[i] = items[valid];
            items[valid++] = item;
        }
        ValidCount = valid;
    }
}
