using System;
using System.Diagnostics.CodeAnalysis;

namespace Devart.Connectivity.Acumatica
{
  internal static class AcumaticaConstants
  {
    /// <summary>
    /// Records in one response page.
    /// </summary>
    public const int DefaultPageSize = 500;
    /// <summary>
    /// OData limit parameter name.
    /// </summary>
    public const string LimitName = "$top";
    /// <summary>
    /// OData offset parameter name.
    /// </summary>
    public const string OffsetName = "$skip";
    /// <summary>
    /// CommandText generic offset parameter name.
    /// </summary>
    public const string OffsetParamName = "@p_skip";
    /// <summary>
    /// Parameter, that contains json array of Attachment subobjects parent keys.
    /// </summary>
    public const string AttachmentKeysParamName = "@p_attachment_parent_keys";
    /// <summary>
    /// Date in request/response format.
    /// </summary>
    public const string DateFormat = "yyyy-MM-dd";
    /// <summary>
    /// DateTime in request/response format.
    /// </summary>
    public const string DateTimeFormat = DateFormat + "T" + TimeFormat + ".fffZ";
    /// <summary>
    /// Time in request/response format.
    /// </summary>
    public const string TimeFormat = "HH:mm:ss";
  }
}
