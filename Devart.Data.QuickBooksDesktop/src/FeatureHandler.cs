/*
 * Decides whether a metadata field can be used against the connected company file. CheckField
 * returns true to keep the field and false to drop it. For Invoice sub-fields under
 * InvoiceLineClassRef or ExchangeRate it checks the service's HostInfo; when the needed setting is
 * off, it either drops the field or throws, depending on service.IgnoreWarning. The private ListId
 * helper then drops the CustomerList ListId column unless the column comes from an In expression.
 */
using Devart.Connectivity.Sql.Expressions;

namespace Devart.Data.QuickBooksDesktop
{
    internal class FeatureHandler
    {
        public FeatureHandler()
        {
        }

        public static bool CheckField(QuickBooksDesktopMetadataField MdField, SqlNodeType ColumnType, IQuickBooksDesktopService service)
        {
            if (MdField.Parent.Name == "Invoice")
            {
                // classes are not available
                if (MdField.IsSubField && MdField.ParentNodes[0] == "InvoiceLineClassRef")
                {
                    // Class fields need class tracking turned on and classes assigned to names; if
                    // either setting is missing, the check fails.
                    if (!service.HostInfo.IsUsingClassTracking || service.HostInfo.AssignClassesTo != QuickBooksDesktopHostInfo.AssignClasses.Names)
                    {
                        if (service.IgnoreWarning) return false;
                        else throw new QuickBooksDesktopException("You need to enable and switch \"AssignClassesTo\" to Names in your QB company file to use feature '" + MdField.ParentNodes[0] + "'");
                    }
                }
                // multicurrency is not available
                if (MdField.IsSubField && MdField.ParentNodes[0] == "ExchangeRate" && !service.HostInfo.IsMultiCurrency)
                {
                    if (service.IgnoreWarning) return false;
                    else throw new QuickBooksDesktopException("You need to enable and switch \"AssignClassesTo\" to Names in your QB company file to use feature '" + MdField.ParentNodes[0] + "'");
                }
            }
            
            // ListID
            if (ListId(MdField, ColumnType == SqlNodeType.In)) return false;

            return true;
        }

        #region Static Members
        private static bool ListId(QuickBooksDesktopMetadataField MdField, bool hasFilter)
        {
            if (MdField.ParentName == "CustomerList" && MdField.Name == "ListId" && !hasFilter)
                return true;
            return false;
        }
        #endregion Static Members
    }
}
