// The game server stand-in's mail of one player. The text of a mail is the client's localization
// payload (an object from id to text).
using System;
using System.Collections.Generic;
using System.Globalization;
using GalriVo.Inverse;

namespace GameServer
{
    public partial class Player
    {
        public readonly List<MailContentSchema> Mails = new List<MailContentSchema>();
        /// <summary>Set once the starter mails are given, at the first login.</summary>
        public bool HasStarterMails;
        private uint m_NextMailIndex = 1;

        /// <summary>A new unread mail. Its items are listed by content id, each with a GUID no unit of
        /// the bag has; the bag gives a unit its own when the mail is claimed.</summary>
        public MailContentSchema NewMail(string title, string text, uint gold = 0, uint soul = 0, uint crystal = 0, params uint[] itemIDs)
        {
            var mail = new MailContentSchema
            {
                Index = m_NextMailIndex++,
                Description = Newtonsoft.Json.JsonConvert.SerializeObject(new Dictionary<string, string> { { "id_mail_title", title }, { "id_mail_description", text } }),
                Gold = gold, Soul = soul, Crystal = crystal,
                AddTime = DateTime.UtcNow.ToString(StandInServer.TIME_FORMAT, CultureInfo.InvariantCulture),
            };
            foreach (uint itemID in itemIDs)
            {
                BagItemSchema item = NewItem(itemID);
                Items.Remove(item);
                mail.ItemList.Add(item);
            }
            Mails.Add(mail);
            return mail;
        }
    }
}
