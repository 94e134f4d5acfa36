using System;

// The number sequence StringResolver walks while it reads its hidden table: only what StringResolver needs to compile.
// It yields no numbers: the table and its key are not in the source, and no decoder is written here.

internal interface IEnumeratorCheck {
    bool Next();
}

internal abstract class SequenceBase<T> {
    public abstract SequenceEnumerator<T> Enumerate();
}

internal sealed class SequenceEnumerator<T> : IEnumeratorCheck, IDisposable {
    private T current;

    bool IEnumeratorCheck.Next() {
        return false;
    }

    public T Next() {
        return current;
    }

    public void Dispose() {
    }
}

internal sealed class SequenceSource : SequenceBase<int> {
    private readonly int length;

    public SequenceSource(int length) {
        this.length = length;
    }

    public int Seed { get; set; }

    public override SequenceEnumerator<int> Enumerate() {
        return new SequenceEnumerator<int>();
    }
}
