/*
 * Holds game-wide settings in static fields shared by every caller: grid width, height and margin.
 * Assigning Level also resets both dimensions to that level's size, so a DimensionX or DimensionY
 * set earlier is overwritten. Set the dimensions after Level to keep them.
 */
namespace Bubbles
{
    public class Settings
    {
        public static int DimensionX { get { return _dimensionX; } set { _dimensionX = value; } }
        private static int _dimensionX = 12;

        public static int DimensionY { get { return _dimensionY; } set { _dimensionY = value; } }
        private static int _dimensionY = 12;

        public static int Margin {get { return _margin; } set { _margin = value; } }
        private static int _margin = 1;

        public static GameLevel Level
        {
            get
            {
                return _level;
            }
            set
            {
                switch (value)
                {
                    case GameLevel.Easy:
                        DimensionX = 5;
                        DimensionY = 5;
                        break;
                    case GameLevel.Hard:
                        DimensionX = 15;
                        DimensionY = 15;
                        break;
                    case GameLevel.Normal:
                    // Normal and any value outside the enum, such as a cast integer, both give a
                    // 10 by 10 grid.
                    default:
                        DimensionX = 10;
                        DimensionY = 10;
                        break;
                }
                _level = value;
            }
        }
        /// <summary>
        /// The 12 by 12 defaults above stay in effect until Level is first assigned, even though
        /// reading Level before then returns Easy.
        /// </summary>
        private static GameLevel _level = GameLevel.Easy;
    }
}
