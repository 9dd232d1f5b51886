// Stand-in for the host CAD framework (Brimeto.Vce.Corridor): corridor codes, which a project copy
// matches by label. The RXL template importer uses the same two types; keep one definition of each.
using System;
using Brimeto.Vce.Core.Components;
using Brimeto.Vce.Core.Transactions;

namespace Brimeto.Vce.Corridor
{
    public partial class Code : SnapInTransact
    {
        public string TemplateLabel { get; set; }
    }

    /// <summary>
    /// The project's corridor codes.
    /// </summary>
    public partial class CodeContainer : EntityContainerBase
    {
        public static CodeContainer ProvideCodeContainer(Project project)
        {
            return project.Provide<CodeContainer>();
        }

        public bool Contains(string label)
        {
            return this[label] != null;
        }

        /// <summary>
        /// The code of this label (case ignored), or null.
        /// </summary>
        public Code this[string label]
        {
            get { return Named<Code>(c => c.TemplateLabel, label); }
        }
    }
}
