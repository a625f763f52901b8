/*
 * StringTable row ids as constants. Each value equals its constant's name, but lookups use the
 * value, so renaming a constant changes nothing, while an edited value must match a table row.
 */
namespace Quaterex.ProjectM.LogicData
{
    /// <summary>
    /// StringTable ids the code names as constants.
    /// </summary>
    public static class StringConstId
    {
        public const string NetTaskFail = "NetTaskFail";
        public const string NetTaskFailRelogin = "NetTaskFailRelogin";
        public const string ChatTimeSoQuick = "ChatTimeSoQuick";
        public const string ChatMessageSoLength = "ChatMessageSoLength";
        public const string ChatIllegal = "ChatIllegal";
        public const string ActiveInstance_NeedBjLevel = "ActiveInstance_NeedBjLevel";
        public const string ChatBanned = "ChatBanned";
    }
}
