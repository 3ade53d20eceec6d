// Stand-in for the DigitalRuby LightningBolt package: the bolt keeps its end points and the line between them.
using UnityEngine;

namespace DigitalRuby.LightningBolt
{
    public class LightningBoltScript : MonoBehaviour
    {
        public Vector3 StartPosition;
        public Vector3 EndPosition;
        public int Generations = 6;
        public Vector3[] Points = new Vector3[0];

        // Lays the line's points evenly from StartPosition to EndPosition.
        public void Trigger()
        {
            Points = new Vector3[Generations + 1];
            for (int i = 0; i <= Generations; i++)
            {
                Points[i] = StartPosition + (EndPosition - StartPosition) * ((float)i / Generations);
            }
        }
    }
}
