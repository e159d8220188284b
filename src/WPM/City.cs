/*
 * Holds one city's name, country, population and position on the globe's sphere, all set through
 * the constructor.
 */
using UnityEngine;

namespace WPM {
    public class City  {
        public string name;
        public string country;
        public Vector3 unitySphereLocation;
        public int population;

        public City(string name, string country, int population, Vector3 location) {
            this.name = name;
            this.country = country;
            this.population = population;
            this.unitySphereLocation = location;
        }
    }

}
