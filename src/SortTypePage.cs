/*
 * Lets the player pick a sort order. It takes a ContentPageSystem from pageContent[0], forwards
 * the chosen sort type to it and then pops itself.
 */
using System.Collections;

namespace GalriVo.Inverse
{
    public class SortTypePage : UIPage
    {
        ContentPageSystem m_ContentPageSystem;

        public override void InitPageContent(ArrayList pageContent)
        {
            base.InitPageContent(pageContent);

            if( pageContent.Count > 0)
            {
                m_ContentPageSystem = pageContent[0] as ContentPageSystem;
            }
        }

        public void OnSortButtonClick(int sortType)
        {
            m_ContentPageSystem.OnSortButtonClick(sortType);
            PopLastPage();
        }
    }
}
