// The game server stand-in's mail: the list (with every login, and on request), claiming one mail's
// attachments into the bag, deleting one read mail, and deleting every read mail.
using System;
using System.Collections.Generic;
using System.Linq;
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
            bool read = specify.Tag == MAIL_READ;
            if (mail == null || mail.IsRead == read || (!read && specify.Tag != MAIL_DELETE))
            {
                request.Error(ERROR_NO_SUCH_MAIL, "No such mail to " + (read ? "read" : "delete"));
                return;
            }
            if (read)
            {
                mail.IsRead = true;
                p.Gold += mail.Gold;
                p.Soul += mail.Soul + DuplicateSoul(p, mail.ItemList);
                p.Crystal += mail.Crystal;
                var added = mail.ItemList.Where(i => !IsDuplicateHero(p, i)).Select(i => i.ItemID).ToArray();
                if (added.Length > 0) AddItems(request, added);
                AddCurrencies(request);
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
                Tag = read ? MAIL_READ_DONE : MAIL_DELETE_DONE,
            });
        }

        /// <summary>A hero whose character the bag holds is not added: it is sold for its soul.</summary>
        private static bool IsDuplicateHero(Player p, BagItemSchema item)
        {
            return Content.Get<UnitContent>((int)item.ItemID, ContentType.CONTENT_UNIT).unitTypeID == 1 && p.Items.Any(i => i.ItemID == item.ItemID);
        }

        /// <summary>What the duplicate heroes sell for: their level's sell soul times the duplicate rate.</summary>
        private static uint DuplicateSoul(Player p, IEnumerable<BagItemSchema> items)
        {
            double rate = Content.Get<ConfigContent>(1, ContentType.CONTENT_CONFIG).duplicateRate;
            return (uint)items.Where(i => IsDuplicateHero(p, i))
                .Sum(i => Math.Floor(Content.Get<UnitContent>((int)i.ItemID, ContentType.CONTENT_UNIT).unitPropertyData[i.Level - 1].sellSoul * rate));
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
