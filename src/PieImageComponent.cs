/*
 * In Start, builds SliceNumber child Image objects that each show PieSprite, rotated by Degree
 * steps and placed around a circle whose radius is half the sprite height, beginning at
 * StartDegree. Nothing is rebuilt after Start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GalriVo.Inverse
{
	public class PieImageComponent : MonoBehaviour {

        [SerializeField]
        public int StartDegree = 0;

		[SerializeField]
		public Sprite PieSprite = null;

		[SerializeField]
		public int SliceNumber = 1;

		[SerializeField]
		public int Degree = 60;

		[SerializeField]
		public string PrefixName = "Pie";

	    // Use this for initialization
	    void Start () 
        {
			if (PieSprite != null)
			{
				for(int i = 0; i < SliceNumber; i++)
				{
					GameObject slice = new GameObject();
					if (slice != null)
					{
						slice.name = string.Format("{0}_{1}", PrefixName, i);
						var image = slice.AddComponent<Image>();
						image.sprite = PieSprite;
						image.rectTransform.sizeDelta = image.sprite.rect.size;
						float endDegree = Degree * i;
						float height = image.sprite.rect.height * 0.5f;
						image.transform.localPosition = new Vector3(-image.sprite.rect.width * 0.5f, height, 0);
						image.transform.Rotate(new Vector3(0, 0, endDegree));
						// The angle is converted from degrees to radians. For example, Degree 60,
						// i 2, StartDegree 0 and height 50 give 120° and place the slice at about
						// (-25, 43.3).
						image.transform.localPosition = new Vector3(height * Mathf.Cos((endDegree + StartDegree) / 180 * Mathf.PI), height * Mathf.Sin((endDegree + StartDegree) / 180 * Mathf.PI), 0);

						// Passing false keeps the computed local position and rotation relative to
						// this transform rather than converting them from world space.
						slice.transform.SetParent(transform, false);
					}
				}
			}
	    }
	
	    // Update is called once per frame
	    void Update () 
        {
	    }
	}

}
