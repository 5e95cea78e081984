using System.Drawing;
using System.Windows.Forms;

namespace MetroUI
{
    public partial class SysMetro : UserControl
    {
        /// <summary>
        /// The setters below copy each value into a designer control, so the tile redraws as soon
        /// as a property is set.
        /// </summary>
        private string strTileImagePath;
        private string strTileTitle;
        private string strTileValue;

        public SysMetro()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Setting null keeps whatever image is already shown. A non-null path is loaded from disk
        /// at once, so a missing or unreadable file throws here, in the setter.
        /// </summary>
        public string TileImagePath
        {
            get
            {
                return strTileImagePath;
            }
            set
            {
                strTileImagePath = value;
                if (value != null)
                {
                    // The image it replaces is released, with the lock on its file.
                    Image objOldImage = pictureBoxTileImage.Image;
                    pictureBoxTileImage.Image = Image.FromFile(strTileImagePath);
                    if (objOldImage != null)
                        objOldImage.Dispose();
                }
            }
        }

        /// <summary>
        /// Title and value have no default. Until they are set, the labels keep their designer text
        /// "Calendars" and "Value".
        /// </summary>
        public string TileTitle
        {
            get
            {
                return strTileTitle;
            }
            set
            {
                strTileTitle = value;
                labelTileTitle.Text = value;
            }
        }

        public string TileValue
        {
            get
            {
                return strTileValue;
            }
            set
            {
                strTileValue = value;
                labelTileValue.Text = value;
            }
        }
    }
}
