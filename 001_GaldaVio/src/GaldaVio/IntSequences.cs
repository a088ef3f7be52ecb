using System;
using System . Collections . Generic ;
using System . Runtime . CompilerServices ;

internal static class IntSequences
{
    internal sealed class IntSequenceIterator : IIterableCollection<int>, IIterable, IItemCursor<int>, IResettable, IValueHolder
    {
        private int state;
        private int current;
        private int initialThreadId;
        private int seed;
        public int startValue;
        [global::System.Diagnostics.DebuggerHiddenAttribute]
        public IntSequenceIterator(int
       initialState)
        {
            this.state = initialState;
            this.initialThreadId = global::System.Threading.Thread.CurrentThread.ManagedThreadId;
        }

        [global::System.Diagnostics.DebuggerHiddenAttribute]
        void IResettable.ResetState()
        {

        }

        bool IValueHolder.MoveNext()
        {
            switch (state)
            {
                case 0:
                    state = -1;
                    current = 1901906097;
                    state = 1;
                    return true;

                case 1:
                    state = -1;
                    current = (seed ^ -1070552959);
                    state = 2;
                    return true;

                case 2:
                    state = -1;
                    current = -1451394244;
                    state = 3;
                    return true;

                case 3:
                    state = -1;
                    current = (seed ^ -1070552959);
                    state = 4;
                    return true;

                case 4:
                    state = -1;
                    current = 1357372104;
                    state = 5;
                    return true;

                case 5:
                    state = -1;
                    current = (seed ^ -697825329);
                    state = 6;
                    return true;

                case 6:
                    state = -1;
                    current = -1571689646;
                    state = 7;
                    return true;

                case 7:
                    state = -1;
                    current = -499229794;
                    state = 8;
                    return true;

                case 8:
                    this.state = -1;

                    break;
            }

            return false;
        }

        [global::System.Diagnostics.DebuggerHiddenAttribute]
        int IItemCursor<int>.GetCurrent()
        {
            return current;
        }

        [global::System.Diagnostics.DebuggerHiddenAttribute]
        void IValueHolder.Reset()
        {
            throw new global::System.NotSupportedException();
        }

        [global::System.Diagnostics.DebuggerHiddenAttribute]
        object IValueHolder.GetCurrent()
        {
            return current;
        }

        [global::System.Diagnostics.DebuggerHiddenAttribute]
        IItemCursor<int> IIterableCollection<int>.GetEnumerator()
        {
            IntSequences.IntSequenceIterator result;
            if ((this.state == -2 && this.initialThreadId == global::System.Threading.Thread.CurrentThread.ManagedThreadId))
            {
                this.state = 0;
                result = this;
            }
            else
            {
                result = new IntSequences.IntSequenceIterator(0);
            }

            result.seed = startValue;
            return result;
        }

        [global::System.Diagnostics.DebuggerHiddenAttribute]
        IValueHolder IIterable.GetIterator()
        {

            return ((IIterableCollection<int>)this).GetEnumerator();
        }
    }
}
