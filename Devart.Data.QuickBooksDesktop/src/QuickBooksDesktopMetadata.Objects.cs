namespace Devart.Data.QuickBooksDesktop
{
    using Devart.Connectivity;

    // What the class's callers need, in place of QuickBooksDesktopMetadata.cs (left out of the build, see the README):
    // the constructor the service calls, the object factory, and LoadObjects over the object definitions of QuickBooksDesktopMetadata.ObjectDefinitions.cs.
    internal sealed partial class QuickBooksDesktopMetadata : ServiceMetadataBase
    {
        private QuickBooksDesktopService _service;

        public QuickBooksDesktopMetadata(QuickBooksDesktopService service)
            : base(null)
        {
            _service = service;
        }

        protected override MetadataObject CreateObjectInternal()
        {
            return new QuickBooksDesktopMetadataObject(this);
        }

        internal new QuickBooksDesktopMetadataObject AddObject(string name)
        {
            return (QuickBooksDesktopMetadataObject)base.AddObject(name);
        }

        protected override void LoadObjects()
        {
            CreateInvoiceObject();
            CreateInvoiceLineObject();
            CreateGroupLineObject();
            CreateSalesOrderLineAddObject();
            CreateSalesOrderLineGroupAddObject();
            CreateClassRefObject();
            CreatePaycheckLineRetObject();
            CreatePayrollItemWageObject();
            CreateReceivePaymentApplyObject();
            CreateBillPaymentCheckCreditCardAddObject();
        }

        // the definitions above add each object's fields with the object
        protected override void LoadObject(MetadataObject obj)
        {
        }
    }
}
