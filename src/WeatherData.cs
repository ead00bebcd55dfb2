/*
 * Plain data holder for one weather entry: id, sky and sea images, and duration.
 */
using UnityEngine;

namespace Game
{
    public class WeatherData
    {
        public int id;
        public string skyImg;
        public string  haiImg;
        public float time;

    }
}
