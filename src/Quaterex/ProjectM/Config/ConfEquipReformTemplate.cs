using System;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Reform template pairing an Init and a Grows value for each stat, plus GrowupInterval.
    /// </summary>
    [Serializable]
     public class ConfEquipReformTemplate
    {
        // <summary>
        // TemplateId
        // </summary>
        public int TemplateId;

        // <summary>
        // HPMaxInit
        // </summary>
        public int HPMaxInit;

        // <summary>
        // HPMaxGrows
        // </summary>
        public int HPMaxGrows;

        // <summary>
        // AttackMaxInit
        // </summary>
        public int AttackMaxInit;

        // <summary>
        // AttackMaxGrows
        // </summary>
        public int AttackMaxGrows;

        // <summary>
        // DamageRecvAddMaxInit
        // </summary>
        public int DamageRecvAddMaxInit;

        // <summary>
        // DamageRecvAddMaxGrows
        // </summary>
        public int DamageRecvAddMaxGrows;

        // <summary>
        // DamageAddMaxInit
        // </summary>
        public int DamageAddMaxInit;

        // <summary>
        // DamageAddMaxGrows
        // </summary>
        public int DamageAddMaxGrows;

        // <summary>
        // GrowupInterval
        // </summary>
        public int GrowupInterval;

    }
}
