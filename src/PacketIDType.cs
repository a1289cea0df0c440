namespace GalriVo.Inverse
{
	/// <summary>
	/// Ids of the packets the server sends, the PacketID of a PacketDataSchema in a reply. A reply
	/// to a request is 0x10000000 plus the request's packet id (change name: request 0x106, reply
	/// 0x10000106); packets the server adds on its own take free ids in the same group.
	/// </summary>
	public enum PacketIDType : uint
	{
		// General
		REPLY_ERROR                         = 0x10000001,
		REPLY_MAINTENANCE                   = 0x10000002,

		// Account and player
		REPLY_LOGIN                         = 0x10000101,
		NOTIFY_STAMINA_UPDATE               = 0x10000103,
		REPLY_CHANGE_DEVICE_CODE            = 0x10000104,
		REPLY_DEVICE_PRIVATE_CODE           = 0x10000105,
		REPLY_CHANGE_NAME                   = 0x10000106,
		REPLY_CLAIM_PROMOTION               = 0x10000107,
		REPLY_SESSIONID                     = 0x10000110,
		REPLY_STAMINA_RECOVER_CYCLE         = 0x10000111,
		REPLY_UPDATE_PLAYERLEVEL            = 0x10000112,

		// Level
		REPLY_LEVEL_INFO                    = 0x10000201,
		REPLY_RETRY_ENTER_LEVEL             = 0x10000202,
		REPLY_LEVEL_REWARD                  = 0x10000204,
		REPLY_LEVEL_UPDATE_LEVELPROGRES     = 0x10000210,
		REPLY_LEVEL_STATUS                  = 0x10000211,

		// Team
		REPLY_TEAM_INFO                     = 0x10000301,

		// Bag and items
		REPLY_BAG                           = 0x10000400,
		REPLY_BAG_SELL_RESULT               = 0x10000401,
		REPLY_LOCK_ITEM                     = 0x10000402,
		REPLY_HERO_POWER_UP                 = 0x10000403,
		REPLY_ITEM_SKILL_UNLOCK             = 0x10000404,
		REPLY_BAG_EXPEND                    = 0x10000405,
		REPLY_EQUIPMENT                     = 0x10000406,
		REPLY_UNEQUIPMENT                   = 0x10000407,
		REPLY_BAG_ADD_ITEMS                 = 0x10000410,
		REPLY_BAG_REMOVE_ITEMS              = 0x10000411,
		REPLY_BAG_CURRENCY                  = 0x10000412,
		REPLY_BAG_CRYSTAL                   = 0x10000413,

		// Ads
		REPLY_ADS_REWARD                    = 0x10000501,

		// Friends
		REPLY_FRIEND_OPERATION_BY_PLAYERID  = 0x10000600,
		REPLY_FRIEND_SEARCH                 = 0x10000605,
		REPLY_FRIEND_LIST                   = 0x10000611,
		REPLY_FRIEND_RESET_USED_PLAYERID    = 0x10000614,
		REPLY_FRIEND_COLLECTION             = 0x10000620,
		REPLY_FRIEND_USED_PLAYERID          = 0x10000621,
		REPLY_FRIEND_REWARD                 = 0x10000622,

		// Mail
		REPLY_MAIL_SPECIFY                  = 0x10000700,
		REPLY_MAIL_LIST                     = 0x10000701,
		REPLY_MAIL_ADD                      = 0x10000710,

		// Store
		REPLY_GACHA_RESULT                  = 0x10000801,
		REPLY_CRYSTAL_EXCHANGE              = 0x10000803,

		// In-app purchase
		REPLY_RECEIPT_VERIFY                = 0x10000900,

		// World challenge
		REPLY_WORLD_CHALLENGE_LEVEL         = 0x10000A01,
		REPLY_WORLD_CHALLENGE_RANK          = 0x10000A02,
		REPLY_WORLD_CHALLENGE_PERSONAL_RANK = 0x10000A03,
	}
}
