/*
 * Tests the database-free helpers in OIMSAPI: plane geometry, comparing values by enum or sign
 * string, converting files, serializable objects and images to bytes and back, zooming images, and
 * the layer and field name lookups. Each test calls the static methods directly, and doubles are
 * compared to 9 decimal places. The file tests use uniquely named paths under the temp folder, and
 * the round-trip test deletes its file afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Xunit;

namespace IXVOTEC.OIMS.MetadataLib.Tests
{
    /// <summary>The helpers that need no database.</summary>
    public class HelperTests
    {
        [Fact]
        public void PlaneGeometry()
        {
            // FunGetRealVertic gives the angle, counterclockwise from the positive x axis, of the
            // direction from the point in the last two arguments to the point in the first two:
            // from (0,0) to (1,1) the angle is π/4.
            Assert.Equal(Math.PI / 4, OIMSAPI.FunGetRealVertic(1, 1, 0, 0), 9);
            double k, b;
            // The line runs through (0,1) and (2,5), so k = (5-1)/(2-0) = 2 and b = 1 - 2·0 = 1.
            Assert.True(OIMSAPI.GetParaByTwoPnt(0, 1, 2, 5, out k, out b));
            Assert.Equal(2, k, 9);
            Assert.Equal(1, b, 9);
            double x, y;
            // RotatePnt turns (2,1) about (1,1) by 90 degrees counterclockwise: the offset (1,0)
            // becomes (0,1), which gives (1,2).
            OIMSAPI.RotatePnt(2, 1, 1, 1, 90, out x, out y);
            Assert.Equal(1, x, 9);
            Assert.Equal(2, y, 9);
        }

        [Fact]
        public void AngleByQuadrantAndOnVerticals()
        {
            // The four quadrant results show that the angle runs over [0, 2π) rather than a signed
            // range.
            Assert.Equal(3 * Math.PI / 4, OIMSAPI.FunGetRealVertic(-1, 1, 0, 0), 9);
            Assert.Equal(5 * Math.PI / 4, OIMSAPI.FunGetRealVertic(-1, -1, 0, 0), 9);
            Assert.Equal(7 * Math.PI / 4, OIMSAPI.FunGetRealVertic(1, -1, 0, 0), 9);
            // When both x values match, the angle is π/2 if the first point lies above the second
            // and 3π/2 if it lies below.
            Assert.Equal(Math.PI / 2, OIMSAPI.FunGetRealVertic(3, 5, 3, 1), 9);
            Assert.Equal(3 * Math.PI / 2, OIMSAPI.FunGetRealVertic(3, 1, 3, 5), 9);
        }

        [Fact]
        public void LineThroughVerticalPointsFails()
        {
            double k, b;
            // Equal x values give no finite slope, so the method returns false and sets both
            // outputs to 0.
            Assert.False(OIMSAPI.GetParaByTwoPnt(4, 1, 4, 9, out k, out b));
            Assert.Equal(0, k);
            Assert.Equal(0, b);
        }

        [Fact]
        public void RotateByNegativeAngle()
        {
            double x, y;
            // A negative angle turns clockwise: (1,0) turned about the origin by -90 degrees lands
            // on (0,-1).
            OIMSAPI.RotatePnt(1, 0, 0, 0, -90, out x, out y);
            Assert.Equal(0, x, 9);
            Assert.Equal(-1, y, 9);
        }

        [Fact]
        public void CompareValues()
        {
            Assert.True(OIMSAPI.FunCompareValue(2, 1, EnumOperation.DaYu));
            Assert.True(OIMSAPI.FunCompareValue(1, 1, EnumOperation.DaDengYu));
            Assert.True(OIMSAPI.FunCompareValue(1, 2, EnumOperation.XiaoYu));
            Assert.True(OIMSAPI.FunCompareValue(2, 2, EnumOperation.XiaoDengYu));
            Assert.True(OIMSAPI.FunCompareValue(2, 2, EnumOperation.DengYu));
            Assert.False(OIMSAPI.FunCompareValue(1, 1, EnumOperation.DaYu));
            // A value cast from 9, which matches no named member, compares as false rather than
            // throwing.
            Assert.False(OIMSAPI.FunCompareValue(1, 1, (EnumOperation)9));
            Assert.True(OIMSAPI.FunComparaValue(2, 1, ">"));
            Assert.True(OIMSAPI.FunComparaValue(1, 1, ">="));
            Assert.True(OIMSAPI.FunComparaValue(1, 2, "<"));
            Assert.True(OIMSAPI.FunComparaValue(2, 2, "<="));
            Assert.True(OIMSAPI.FunComparaValue(2, 2, "="));
            Assert.False(OIMSAPI.FunComparaValue(1, 2, ">="));
        }

        [Fact]
        public void UnknownCompareSignIsFalse()
        {
            // Only the five signs checked above are recognised, and any other string gives false.
            Assert.False(OIMSAPI.FunComparaValue(1, 1, "<>"));
            Assert.False(OIMSAPI.FunComparaValue(1, 1, "=="));
        }

        [Fact]
        public void FileToBytesAndBack()
        {
            string strFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bin");
            // The file is first filled with longer text, so reading back exactly four bytes shows
            // that the write replaced the whole file and left no tail.
            File.WriteAllText(strFile, "older and longer content");
            byte[] bData = { 1, 2, 3, 250 };
            Assert.True(OIMSAPI.ConvertBytesToFile(bData, strFile));
            Assert.Equal(bData, OIMSAPI.ConvertFileToByes(strFile));
            File.Delete(strFile);
        }

        [Fact]
        public void FileErrorsGiveNullOrFalse()
        {
            // The random directory does not exist, so both reading and writing fail, and the
            // helpers report this as null and false instead of throwing.
            string strMissing = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString(), "a.bin");
            Assert.Null(OIMSAPI.ConvertFileToByes(strMissing));
            Assert.False(OIMSAPI.ConvertBytesToFile(new byte[] { 1 }, strMissing));
        }

        [Fact]
        public void ObjectToBytesAndBack()
        {
            List<string> pList = new List<string> { "煤层", "巷道" };
            // The list must come back from its byte form as a List<string> with the same items in
            // the same order.
            object pBack = OIMSAPI.ConvertBytesToObj(OIMSAPI.ConvertObjToByts(pList));
            Assert.Equal(pList, Assert.IsType<List<string>>(pBack));
        }

        [Fact]
        public void UnserializableObjectGivesNull()
        {
            // The nested class lacks the Serializable attribute, so the conversion fails and
            // returns null.
            Assert.Null(OIMSAPI.ConvertObjToByts(new NotSerializable()));
        }

        private class NotSerializable
        {
        }

        /// <summary>
        /// Builds a bitmap of the given size filled with red. The Graphics object is disposed
        /// before the bitmap is returned, and the caller owns the bitmap.
        /// </summary>
        private static Bitmap RedImage(int nWidth, int nHeight)
        {
            Bitmap pImage = new Bitmap(nWidth, nHeight);
            using (Graphics g = Graphics.FromImage(pImage))
            {
                g.Clear(Color.Red);
            }
            return pImage;
        }

        [Fact]
        public void ImageToBytesAndBackThenZoom()
        {
            Bitmap pImage = RedImage(20, 40);
            pImage.SetPixel(0, 0, Color.Blue);
            pImage.SetPixel(0, 39, Color.Blue);
            // Blue is set on two corners so that the corner colour differs from the red body, and
            // the red middle pixel must keep its exact colour through the PNG round trip.
            Bitmap pBack = (Bitmap)OIMSAPI.ConvertImageFromByte(OIMSAPI.ConvertImageToByte(pImage, ImageFormat.Png));
            Assert.Equal(new Size(20, 40), pBack.Size);
            Assert.Equal(Color.Red.ToArgb(), pBack.GetPixel(10, 10).ToArgb());
            Assert.Equal(0, pBack.GetPixel(0, 39).A); // the corner's colour is made transparent

            // The zoomed result is exactly 100×100 but is not stretched: the points at x=10 and
            // x=90 are white bands beside the 20×40 picture, while the centre stays red.
            Bitmap pZoom = (Bitmap)OIMSAPI.ZoomToImage(100, 100, RedImage(20, 40));
            Assert.Equal(new Size(100, 100), pZoom.Size);
            Assert.Equal(Color.Red.ToArgb(), pZoom.GetPixel(50, 50).ToArgb());
            Assert.Equal(Color.White.ToArgb(), pZoom.GetPixel(10, 50).ToArgb());
            Assert.Equal(Color.White.ToArgb(), pZoom.GetPixel(90, 50).ToArgb());
        }

        [Fact]
        public void BytesThatAreNoImageGiveNull()
        {
            // Three bytes hold no image, so decoding fails and returns null.
            Assert.Null(OIMSAPI.ConvertImageFromByte(new byte[] { 1, 2, 3 }));
        }

        [Fact]
        public void LayerAndFieldNames()
        {
            // Each known member maps to a name equal to its own identifier, and values with no
            // member, here 5 and 12, map to an empty string.
            Assert.Equal("WKFaceID", ZipOIMSLayerFieldsName.Instance.GetLayerFieldName(EnumShpLayerField.WKFaceID));
            Assert.Equal("DispName", ZipOIMSLayerFieldsName.Instance.GetLayerFieldName(EnumShpLayerField.DispName));
            Assert.Equal("PubCutViewTunnlLayer", ZipOIMSLayerFieldsName.GetOIMSLayerName(EnumOIMSLayer.PubCutViewTunnlLayer));
            Assert.Equal("", ZipOIMSLayerFieldsName.Instance.GetLayerFieldName((EnumShpLayerField)5));
            Assert.Equal("", ZipOIMSLayerFieldsName.GetOIMSLayerName((EnumOIMSLayer)12));
        }
    }
}
