// The game server stand-in's mail: the list (with every login, and on request), claiming one mail's
// attachments into the bag, deleting one read mail, and deleting every read mail.
using GalriVo.Inverse;

namespace GameServer
{
    public sealed partial class StandInServer
    {
        public const int ERROR_NO_SUCH_MAIL = 1792;
        /// <summary>The tags of a mail request (RequestMailSpecify.TagDefine) and of its reply.</summary>
        public const uint MAIL_READ = 1793, MAIL_DELETE = 1794;
        public const uint MAIL_READ_DONE = 1809, MAIL_DELETE_DONE = 1810, MAIL_DELETE_ALL_READ_DONE = 1811;

        /// <summary>A new player's first login finds a mail with items, one with currencies and one
        /// with nothing attached.</summary>
        [AddsToLogin]
        private void AddMailList(Request request)
        {
            Player p = request.Player;
            if (!p.HasStarterMails)
            {
                p.HasStarterMails = true;
                p.NewMail("Welcome", "Welcome to the game!");
                p.NewMail("A gift", "Some gold and crystal to start with.", gold: 500, crystal: 5);
                p.NewMail("Reinforcements", "A hero and an ore for your team.", itemIDs: new uint[] { 8, 101 });
            }
            MailList(request);
        }

        [Handles(1793)]
        private void MailList(Request request)
        {
            var list = new ReplyMailSchema();
            list.Content.AddRange(request.Player.Mails);
            request.Add(PacketIDType.REPLY_MAIL_LIST, list);
        }

        /// <summary>Reading an unread mail claims what it holds into the bag and marks it read;
        /// only a read mail can be deleted.</summary>
        [Handles(1792)]
        private void MailSpecify(Request request)
        {
            var specify = request.Read<RequestMailSpecifySchema>();
            Player p = request.Player;
            MailContentSchema mail = p.Mails.Find(m => m.Index == specify.Index);
            if (mail == null || (specify.Tag == MAIL_READ) == mail.IsRead || (specify.Tag != MAIL_READ && specify.Tag != MAIL_DELETE))
            {
                request.Error(ERROR_NO_SUCH_MAIL, "No such mail to " + (specify.Tag == MAIL_READ ? "read" : "delete"));
                return;
            }
            if (specify.Tag == MAIL_READ)
            {
                mail.IsRead = true;
                if (mail.Gold + mail.Soul + mail.Crystal > 0)
                {
                    p.Gold += mail.Gold;
                    p.Soul += mail.Soul;
                    p.Crystal += mail.Crystal;
                    AddCurrencies(request);
                }
                if (mail.ItemList.Count > 0) AddItems(request, mail.ItemList.ConvertAll(i => i.ItemID).ToArray());
                mail.Gold = mail.Soul = mail.Crystal = 0;
                mail.ItemList.Clear();
            }
            else
            {
                p.Mails.Remove(mail);
            }
            request.Add(PacketIDType.REPLY_MAIL_SPECIFY, new RequestMailSpecifySchema
            {
                Index = mail.Index,
                Tag = specify.Tag == MAIL_READ ? MAIL_READ_DONE : MAIL_DELETE_DONE,
            });
        }

        /// <summary>The read mails go; the list that is left comes with the reply.</summary>
        [Handles(1794)]
        private void MailDeleteAllRead(Request request)
        {
            request.Player.Mails.RemoveAll(m => m.IsRead);
            request.Add(PacketIDType.REPLY_MAIL_SPECIFY, new RequestMailSpecifySchema { Tag = MAIL_DELETE_ALL_READ_DONE });
            MailList(request);
        }
    }
}
