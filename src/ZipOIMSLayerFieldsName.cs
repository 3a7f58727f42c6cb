/*
 * Maps layer and field enum values to the literal names used for feature-class fields and OIMS
 * layers. Field names come from an instance method reached through the Instance singleton, which
 * the static constructor creates once, and layer names come from a static method. Both return an
 * empty string for any value they do not list, so callers must treat "" as not found.
 */
namespace IXVOTEC.OIMS.MetadataLib
{
    public class ZipOIMSLayerFieldsName
    {
        /// <summary>
        /// Created in the static constructor and never replaced. The public constructor still
        /// allows separate instances, and they behave the same because the class holds no instance
        /// state.
        /// </summary>
        private static ZipOIMSLayerFieldsName m_ZipOIMSLayerFields;

        public static ZipOIMSLayerFieldsName Instance
        {
            get { return m_ZipOIMSLayerFields; }
        }

        static ZipOIMSLayerFieldsName()
        {
            m_ZipOIMSLayerFields = new ZipOIMSLayerFieldsName();
        }
       
        public ZipOIMSLayerFieldsName()
        {
        }

        /// <summary>
        /// 获取要素类字段名称
        /// </summary>
        /// <param name="LayerField">要素类字段</param>
        /// <returns></returns>
        public string GetLayerFieldName(EnumShpLayerField LayerField)
        {
            // Each listed member returns a string equal to its own enum name, for example WKFaceID
            // gives "WKFaceID", with the chain checked in order until one matches.
            if (LayerField == EnumShpLayerField.DispName)
            {
                return "DispName";
            }
            else if (LayerField == EnumShpLayerField.DrawingID)
            {
                return "DrawingID";
            }
            else if (LayerField == EnumShpLayerField.DWType)
            {
                return "DWType";
            }
            else if (LayerField == EnumShpLayerField.ElementID)
            {
                return "ElementID";
            }
            else if (LayerField == EnumShpLayerField.EleType)
            {
                return "EleType";
            }
            else if (LayerField == EnumShpLayerField.FID)
            {
                return "FID";
            }
            else if (LayerField == EnumShpLayerField.Id)
            {
                return "Id";
            }
            else if (LayerField == EnumShpLayerField.Shape)
            {
                return "Shape";
            }
            else if (LayerField == EnumShpLayerField.ShapeType)
            {
                return "ShapeType";
            }
            else if (LayerField == EnumShpLayerField.ViewType)
            {
                return "ViewType";
            }
            else if (LayerField == EnumShpLayerField.WKFaceID)
            {
                return "WKFaceID";
            }
            else
            {
                // Any member not listed above returns an empty string rather than throwing.
                return "";
            }
        }

        /// <summary>
        /// 图层--Oims数据集合
        /// </summary>
        /// <param name="LayerItem">图层</param>
        /// <returns></returns>
        public static string GetOIMSLayerName(EnumOIMSLayer LayerItem)
        {
            try
            {
                // Each case returns text equal to the member's name, so PubCutViewTunnlLayer gives
                // "PubCutViewTunnlLayer".
                switch (LayerItem)
                {
                    case EnumOIMSLayer.CutViewLine: return "CutViewLine";
                    case EnumOIMSLayer.CutViewPnt: return "CutViewPnt";
                    case EnumOIMSLayer.CutViewPolygon: return "CutViewPolygon";
                    case EnumOIMSLayer.CutViewReferenceLine: return "CutViewReferenceLine";
                    case EnumOIMSLayer.PlanformViewLine: return "PlanformViewLine";
                    case EnumOIMSLayer.PlanformViewPnt: return "PlanformViewPnt";
                    case EnumOIMSLayer.PlanformViewPolygon: return "PlanformViewPolygon";
                    case EnumOIMSLayer.PlanformViewReferenceLine: return "PlanformViewReferenceLine";
                    case EnumOIMSLayer.SectionReferenceLine: return "SectionReferenceLine";
                    case EnumOIMSLayer.SectionViewPnt: return "SectionViewPnt";
                    case EnumOIMSLayer.SectionViewPolygon: return "SectionViewPolygon";
                    case EnumOIMSLayer.SectionViewPolyline: return "SectionViewPolyline";
                    case EnumOIMSLayer.PubCutViewTunnlLayer: return "PubCutViewTunnlLayer";
                    case EnumOIMSLayer.PubPlanformDrillLineLayer: return "PubPlanformDrillLineLayer";
                    case EnumOIMSLayer.PubPlanformDrillPointLayer: return "PubPlanformDrillPointLayer";
                    case EnumOIMSLayer.PubPlanformTunlLineLayer: return "PubPlanformTunlLineLayer";
                    // An unlisted value returns an empty string, the same result the surrounding
                    // catch gives.
                    default: return "";
                }
            }
            catch
            { return ""; }
        }
    }
}
