/*
 * Defines paired list and single-item metadata actions for objects, complex types and procedures.
 * The list actions leave their detail flags false, while each single-item action requires a Name
 * and turns every detail flag on in its constructor. DefaultValue attributes only describe a
 * default for designers and serializers and never assign it, so the constructors are what make the
 * true defaults hold.
 */
namespace Devart.Obreza.Providers.Connectivity
{
    using System.ComponentModel;

    [ActionDisplayName("Get Objects")]
    public class GetObjectsAction : IActionBase
    {
        /// <summary>
        /// DefaultValue(false) agrees with the bool default, so this class needs no constructor.
        /// </summary>
        [DefaultValue(false)]
        public bool Fields { get; set; }

        [DefaultValue(false)]
        public bool ParentRelations { get; set; }

        [DefaultValue(false)]
        public bool ChildRelations { get; set; }
    }

    [ActionDisplayName("Get Object")]
    public class GetObjectAction : IActionBase
    {
        /// <summary>
        /// Sets each flag to match its DefaultValue(true) tag, since that attribute alone would
        /// leave a new instance with all three false.
        /// </summary>
        public GetObjectAction()
        {
            Fields = true;
            ParentRelations = true;
            ChildRelations = true;
        }

        [Required(true)]
        public string Name { get; set; }

        [DefaultValue(true)]
        public bool Fields { get; set; }

        [DefaultValue(true)]
        public bool ParentRelations { get; set; }

        [DefaultValue(true)]
        public bool ChildRelations { get; set; }
    }

    public class GetComplexTypesAction : IActionBase
    {
        [DefaultValue(false)]
        public bool Fields { get; set; }
    }

    [ActionDisplayName("Get Complex Type")]
    public class GetComplexTypeAction : IActionBase
    {
        /// <summary>
        /// Matches the DefaultValue(true) on Fields for the same reason as GetObjectAction.
        /// </summary>
        public GetComplexTypeAction()
        {
            Fields = true;
        }

        [Required(true)]
        public string Name { get; set; }

        [DefaultValue(true)]
        public bool Fields { get; set; }
    }

    [ActionDisplayName("Get Procedures")]
    public class GetProceduresAction : IActionBase
    {
        [DefaultValue(false)]
        public bool Parameters { get; set; }

        [DefaultValue(false)]
        public bool ResultSet { get; set; }
    }

    [ActionDisplayName("Get Procedure")]
    public class GetProcedureAction : IActionBase
    {
        /// <summary>
        /// Makes both flags true on construction to agree with their DefaultValue(true) tags.
        /// </summary>
        public GetProcedureAction()
        {
            Parameters = true;
            ResultSet = true;
        }

        [Required(true)]
        public string Name { get; set; }

        [DefaultValue(true)]
        public bool Parameters { get; set; }

        [DefaultValue(true)]
        public bool ResultSet { get; set; }
    }
}
