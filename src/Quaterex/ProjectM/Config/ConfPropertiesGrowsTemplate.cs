using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Growth template with one grow value each for attack, HP and defend.
    /// </summary>
    [Serializable]
     public class ConfPropertiesGrowsTemplate
    {
        // <summary>
        // TemplateId
        // </summary>
        public int TemplateId;

        // <summary>
        // TemplateName
        // </summary>
        public string TemplateName;

        // <summary>
        // PropertiesAttackGrows
        // </summary>
        public int PropertiesAttackGrows;

        // <summary>
        // PropertiesHPGrows
        // </summary>
        public int PropertiesHPGrows;

        // <summary>
        // PropertiesDefendGrows
        // </summary>
        public int PropertiesDefendGrows;

    }
}
