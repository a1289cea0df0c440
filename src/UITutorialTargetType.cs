namespace GalriVo.Inverse
{
    /// <summary>
    /// How a tutorial step reads its TargetID: a registered UIButtonID, or an index or number into
    /// the items of the page the step waits on. FSM data stores the value, so the order is fixed.
    /// </summary>
    public enum UITutorialTargetType
    {
        UI_BUTTON = 0,              //!< TargetID is the ButtonID of a registered UIButtonID.
        MAP_FACTION_INDEX,          //!< TargetID is the faction index on the active MapPage.
        BAG_ITEM_ID,                //!< TargetID is the ItemID of a BagItem on an active page.
        TEAM_WHEEL_SLOT_NUMBER,     //!< TargetID is the slot of the edited team's wheel.
        TEAM_MEMBER_SLOT_NUMBER,    //!< TargetID is the slot on the active TeamMemberPage.
        LEVEL_ITEM_INDEX,           //!< TargetID is the index of a LevelItem on an active page.
        CHAPTER_ITEM_INDEX,         //!< TargetID is the index of a ChapterItem on an active page.
        FRIEND_ITEM_INDEX,          //!< TargetID is the index of a FriendItem on an active page.
        GACHA_ITEM_INDEX,           //!< TargetID is the index of a GachaItem on an active page.
    }
}
