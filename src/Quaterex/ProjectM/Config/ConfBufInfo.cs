using System;
using System.Collections.Generic;

namespace Quaterex.ProjectM.Config
{
    /// <summary>
    /// Buff row holding three property id and value pairs. FightFlags is uint, and SkinCollorRGB is
    /// a bool despite its name.
    /// </summary>
    [Serializable]
     public class ConfBufInfo
    {
        // <summary>
        // BuffId
        // </summary>
        public int BuffId;

        // <summary>
        // BuffType
        // </summary>
        public BufTemplateType BuffType;

        // <summary>
        // BuffAttachName
        // </summary>
        public string BuffAttachName;

        // <summary>
        // IsEnhanceBuf
        // </summary>
        public bool IsEnhanceBuf;

        // <summary>
        // IsDebuf
        // </summary>
        public bool IsDebuf;

        // <summary>
        // BufLifeTime
        // </summary>
        public int BufLifeTime;

        // <summary>
        // IsReplaceSameBuf
        // </summary>
        public bool IsReplaceSameBuf;

        // <summary>
        // PropertiesId1
        // </summary>
        public PropertiesId PropertiesId1;

        // <summary>
        // PropertiesValue1
        // </summary>
        public int PropertiesValue1;

        // <summary>
        // PropertiesId2
        // </summary>
        public PropertiesId PropertiesId2;

        // <summary>
        // PropertiesValue2
        // </summary>
        public int PropertiesValue2;

        // <summary>
        // PropertiesId3
        // </summary>
        public PropertiesId PropertiesId3;

        // <summary>
        // PropertiesValue3
        // </summary>
        public int PropertiesValue3;

        // <summary>
        // FightFlags
        // </summary>
        public uint FightFlags;

        // <summary>
        // AttachStartEffectRes
        // </summary>
        public string AttachStartEffectRes;

        // <summary>
        // AttachingEffectRes
        // </summary>
        public string AttachingEffectRes;

        // <summary>
        // SkinCollorRGB
        // </summary>
        public bool SkinCollorRGB;

        // <summary>
        // ParamList
        // </summary>
        public List<int> ParamList = new List<int>();

    }
}
