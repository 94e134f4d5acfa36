/*
 * Node in a singly linked chain that outside code can only read. Each node holds a name, a group
 * number, an optional DML name, a complex flag and an optional Child, and Clone copies the chain.
 */
namespace Devart.Data.QuickBooksDesktop
{
    internal class OrAggregate
    {
        private string name = null;
        private int group = 0;
        private OrAggregate child = null;
        private bool isComplex = false;
        private string dmlName = null;

        public OrAggregate(string name, int group, OrAggregate child = null, bool isComplex = false, string dmlName = null)
        {
            this.Name = name;
            this.Group = group;
            this.Child = child;
            this.IsComplex = isComplex;
            this.DmlName = dmlName;
        }

        public string Name { get => name; protected set => name = value; }
        public int Group { get => group; protected set => group = value; }
        public OrAggregate Child { get => child; protected set => child = value; }
        public bool IsComplex { get => isComplex; protected set => isComplex = value; }
        public string DmlName { get => dmlName; protected set => dmlName = value; }

        /// <summary>
        /// Recursive copy. With onlyComplex true, a non-complex node returns null, which also cuts
        /// the chain there; for example, complex A → plain B → complex C clones to A with a null
        /// Child.
        /// </summary>
        public OrAggregate Clone(bool onlyComplex)
        {
            if (onlyComplex && !IsComplex)
                return null;
            return new OrAggregate(Name, Group, Child != null ? Child.Clone(onlyComplex) : null, IsComplex, DmlName);
        }
    }
}
