namespace Quaterex.ProjectM.ClientLogicData
{
    /// <summary>
    /// Values are explicit, and 0 keeps the list in its original order.
    /// </summary>
    public enum SortType
    {
        Default = 0,    //本来的顺序
        Profession = 1, //侠客职业
        Hp = 2,         //侠客hp
        Star = 3,       //侠客星级
        Level = 4,      //侠客等级
        Attack = 5,     //侠客攻击
        Type = 6,       //装备类型
        SubStarDec = 7, //侠客附属星级 降序
    }
}
