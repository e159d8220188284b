/*
 * Links one city object to the globe so that hovering it with the mouse sets the globe's
 * highlighted city, and leaving it clears that city.
 */
using UnityEngine;

namespace WPM
{
    public class CityInfo : MonoBehaviour
    {

        public City city;
        public WorldMapGlobe wmp;

        void Start()
        {
            if (wmp == null)
            {
                Destroy(this);
            }
        }

        void OnMouseEnter()
        {
            wmp.cityHighlighted = city;
            wmp.mouseIsOver = true;
        }

        void OnMouseExit()
        {
            wmp.cityHighlighted = null;
        }
    }
}
