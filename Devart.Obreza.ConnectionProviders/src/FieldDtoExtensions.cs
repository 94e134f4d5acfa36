namespace Devart.Obreza.ConnectionProviders
{
	public static class FieldDtoExtensions
	{
		/// <summary>
		/// Whether the field holds long data (large text or binary) that a data source can't compare or key on.
		/// </summary>
		public static bool IsLongDataType(this FieldDto field)
		{
			switch (field.DataType)
			{
				case ProviderDataType.DT_TEXT:
				case ProviderDataType.DT_NTEXT:
				case ProviderDataType.DT_IMAGE:
				case ProviderDataType.Text:
				case ProviderDataType.NText:
				case ProviderDataType.LongText:
				case ProviderDataType.MediumText:
				case ProviderDataType.Memo:
				case ProviderDataType.WMemo:
				case ProviderDataType.WText:
				case ProviderDataType.Blob:
				case ProviderDataType.Image:
				case ProviderDataType.LongVarChar:
				case ProviderDataType.LongVarBinary:
				case ProviderDataType.LongBinary:
				case ProviderDataType.LongChar:
				case ProviderDataType.LongNVarChar:
				case ProviderDataType.LongVarWChar:
				case ProviderDataType.Xml:
				case ProviderDataType.Json:
					return true;
				default:
					return false;
			}
		}
	}
}
