// The game server stand-in's option requests: claiming a promotion code.
using System.Collections.Generic;
using GalriVo.Inverse;

namespace GameServer
{
    public sealed partial class StandInServer
    {
        /// <summary>The codes the stand-in accepts, each once per player.</summary>
        public static readonly HashSet<string> PromotionCodes = new HashSet<string> { "WELCOME" };

        /// <summary>Success when the code is known and the player has not claimed it before.</summary>
        [Handles(263)]
        private void ClaimPromotion(Request request)
        {
            string code = request.Read<RequestClaimPromotionSchema>().code;
            bool success = PromotionCodes.Contains(code) && request.Player.ClaimedPromotionCodes.Add(code);
            request.Add(PacketIDType.REPLY_CLAIM_PROMOTION, new ReplyReceiptVerifySchema { Success = success });
        }
    }
}
