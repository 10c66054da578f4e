/*
 * Describes one image: its positions, its original pixel size, a caption, a source template, the
 * id of the item it belongs to, and its content type.
 */
using System;

namespace Bridetia.Mobile.Api
{
    public class Image
    {
        public int Id { get; set; }

        public int Index { get; set; }

        public int OriginalWidth { get; set; }
        public int OriginalHeight { get; set; }

        public string Caption { get; set; }
        public string SrcTemplate { get; set; }

        public int ParentId { get; set; }

        public string ContentType { get; set; }
        public int ImageIndex { get; set; }
    }
}
