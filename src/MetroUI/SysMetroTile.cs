using System.Drawing;

namespace MetroUI
{
    /// <summary>
    /// The SysMetro tile, with its image given as an Image instead of a file path. Title, value
    /// and layout are SysMetro's own.
    /// </summary>
    public class SysMetroTile : SysMetro
    {
        private Image imgTileImage;

        /// <summary>
        /// Setting null keeps whatever image is already shown, as TileImagePath does.
        /// </summary>
        public Image TileImage
        {
            get
            {
                return imgTileImage;
            }
            set
            {
                imgTileImage = value;
                if (value != null)
                {
                    pictureBoxTileImage.Image = value;
                }
            }
        }
    }
}
