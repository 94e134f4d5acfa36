/*
 * Describes one QuickBooks Desktop object with its request tags and behaviour flags, and locates
 * its primary, parent and child key columns among Fields, casting each to the field type this
 * class creates.
 */
namespace Devart.Data.QuickBooksDesktop {
    using System.Linq;
    using Devart.Connectivity;

    internal sealed class QuickBooksDesktopMetadataObject : MetadataObject {
        internal QuickBooksDesktopMetadataObject(ServiceMetadataBase metadata)
            : base(metadata) {
            // IteratorScope defaults to -1 rather than 0 until metadata assigns a value.
            this.IteratorScope = -1;
        }

        public ObjectType Type { get; set; }

        public string RetTag { get; set; } = null!;

        public string AddTag { get; set; } = null!;

        public string ModTag { get; set; } = null!;

        public bool SoftDelete { get; set; }

        public bool IsVirtual { get; set; }

        public bool IsLine { get; set; }

        public string ParentObject { get; set; } = null!;

        public string AggregateField { get; set; } = null!;

        public bool SupportCount { get; set; }

        public int IteratorScope { get; set; }

        public bool UseMinorVersion { get; set; }

        public bool SupportQueryParameter { get; set; }

        public QuickBooksDesktopMetadataField GetPrimaryKey() {
            // Single throws unless exactly one field is marked Primary, so an object with no key
            // or a composite key fails here.
            return (QuickBooksDesktopMetadataField)this.Fields.Single(x => x.Primary == true);
        }

        public QuickBooksDesktopMetadataField GetParentKey() {
            // Returns null when no field is a parent id and throws when two or more are; the cast
            // throws for any field of another type.
            return (QuickBooksDesktopMetadataField)this.Fields.SingleOrDefault(x => ((QuickBooksDesktopMetadataField)x).IsParentId == true);
        }

        public QuickBooksDesktopMetadataField GetChildKey() {
            return (QuickBooksDesktopMetadataField)this.Fields.SingleOrDefault(x => ((QuickBooksDesktopMetadataField)x).IsChildId == true);
        }

        internal bool IsRecurringTransaction { 
            get {
                return false;
            } 
        }

        internal string ServerName { get { return this.Name; } }

        protected override MetadataField CreateFieldInternal() {
            return new QuickBooksDesktopMetadataField();
        }
    }
}
