// Stand-in for the Toolbox inspector attribute, written for this project's scripts: a marker only.
using System;

namespace Toolbox
{
    public class MinMaxSliderAttribute : Attribute
    {
        public MinMaxSliderAttribute(float min, float max, float defaultMin, float defaultMax, string label) { }
    }
}
