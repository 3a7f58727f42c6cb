/*
 * Defines the numeric codes the library uses for user rights, work-face and indicator metadata,
 * drawings, layers, bores, alerts and other domain categories. Some enums are bit sets whose
 * members can be OR-combined and tested with masks. Others only use hex literals, or let members
 * share bits, and must be compared by equality. Several enums reserve an out-of-range member such
 * as -1, 32, 99, 255 or 65535 for an invalid or unknown value. Several have no member at zero, so
 * a default-initialized variable of those types holds no named member.
 */
namespace IXVOTEC.OIMS.MetadataLib
{
    /// <summary>
    /// 用户权限 枚举类型
    /// </summary>
    public enum EnumUseType
    {
        Edit = 0,
        View = 1,
        /// <summary>
        /// Members are not contiguous: ErrorType is -1 and Admin and System jump to 9 and 10. In
        /// value order ErrorType falls below Edit, while Admin and System sit above View.
        /// </summary>
        ErrorType = -1,
        Admin = 9,
        System = 10,
    }
    /// <summary>
    /// 男=1 is declared first, yet default(Sex) is 女 because its value is 0.
    /// </summary>
    public enum Sex { 男=1, 女=0 };

    public enum enuPowerType
    {
        MenuPower = 0x1,
        ToolBarPower = 0x2,
        /// <summary>
        /// LayerPower (0x3) equals MenuPower | ToolBarPower, so these are codes to compare with ==,
        /// not independent bits; a mask test for MenuPower also succeeds on LayerPower.
        /// </summary>
        LayerPower = 0x3,
        NoPow = 0
    }
    public enum EnuOIMSOperType
    {
        YucexiaojianSG = 3,
        FangtuCuoshiSG = 9
    }
    /// <summary>
    /// 子系统权限控制模式 枚举类型
    /// </summary>
    public enum EnumSubSystemPowerControlModel
    {
        NoPowerControl = 0,
        MenuPowerControl = 0x1,
        ToolbarPowerControl=0x2,
        LayerPowerControl=0x3,

        /// <summary>
        /// From here the combined modes are new sequential codes, not ORs of the single modes.
        /// MenuPowerControl | ToolbarPowerControl gives 3, which is LayerPowerControl, while
        /// MenuToolbarPowerControl is 4, so match modes by equality.
        /// </summary>
        MenuToolbarPowerControl=0x4,
        MenuLayerPowerControl=0x5,
        ToolbarLayerPowerControl=0x6,
        MenuToolbarLayerPowerControl=0x7,
    }
    /// <summary>
    /// 工作面目的
    /// </summary>
    public enum EnumGuiPurposeType
    {
        CoalDigWorkFace = 0x1,
        CrossWorkFace = 0x2,
        ExcavatedWorkFace = 0x4,
        /// <summary>
        /// Each base purpose owns one bit, so the combined members are exact ORs: CoalDigWorkFace |
        /// ExcavatedWorkFace = 0x1 | 0x4 = 5 = CoalDigAndExcavatedWorkFace. A bitwise AND with a
        /// base member tells whether a combined purpose includes it, and AllWorkFace is 7.
        /// </summary>
        CoalDigAndCrossWorkFace = 0x1 | 0x2,
        CoalDigAndExcavatedWorkFace = 0x1 | 0x4,
        CrossAndExcavated = 0x2 | 0x4,
        AllWorkFace = 0x1 | 0x2 | 0x4
    }
    /// <summary>
    /// 工作面指标（位置和效果）
    /// </summary>
    public enum EnumGuiEffectType
    {
        Pivotal =0,
        Accessorial =1,
        Spatial =2,
    }
    /// <summary>
    /// 工作面指标位置参数-物理特征
    /// </summary>
    public enum EnumGuiPhysicsType
    {
        CoalStruct =0,
        GeoStruct =1,
        SynPhenomena =2,
        GasState =3,
    }
    public enum EnumPrewarningStepType
    {
        Forecast=0,
        Checkout =1
    }
    /// <summary>
    /// 工作面指标位置参数-属性类型
    /// </summary>
    public enum EnumGuiPropertyType
    {
        QuanGui =0,
        QualGui =1,
    }

    /// <summary>
    /// 指标数据维度类型
    /// </summary>
    public enum EnumGuiDimensionType
    {
        WorkFaceData = 0,
        BoreData = 1,
        BoreDepthData = 2,
        /// <summary>
        /// ErrorDimensionType sits far above the valid 0–2 range as a marker for an unusable
        /// dimension.
        /// </summary>
        ErrorDimensionType = 32
    }

    public enum EnumGuiProcessType
    {
        DirectGet =0,
        CalcGet =1,
        OuterRefGet =2,
        DestineFuncGet =3,
        KJSamplingGet=4
    }

    public enum EnumGuiInputType
    {
        TextBoxInput =0,
        ComboBoxInput =1
    }

    public enum EnumGuiValueOuterRefType
    {
        /// <summary>
        /// Despite the hex literals these are the plain sequence 1–3, not bits, and InvalidRef uses
        /// 0xFF (255) as the out-of-range marker.
        /// </summary>
        RefFromCoalSeam = 0x1,
        RefFromWorkFaceData = 0x2,
        RefFromBoreData = 0x3,
        InvalidRef=0xFF
    }
    /// <summary>
    /// 图件视图类型
    /// </summary>
    public enum EnumDrawingViewType
    {
        SectionView=1,
        PlanformView=2,
        CutView=3,
        /// <summary>
        /// UnknownView is 255 and no member is 0, so an unset value matches none of the views.
        /// </summary>
        UnknownView=255
    }
    public enum EnumCutViewType
    {
        JuXing=0,
        TiXing=1,
        BanTiXing=2,
        BanYuanGong=3,
        YuanHuGong=4,
        SanXinGong=5,
        FengBiGong=6,
        TuoYuanGong=7,
        YuanXingGong=8,
        /// <summary>
        /// UnKnowType is 99, set apart from the contiguous 0–8 shapes.
        /// </summary>
        UnKnowType=99
    }
    /// <summary>
    /// 巷道掘进类型
    /// </summary>
    public enum EnuDugType
    {
        /// <summary>
        /// Values are 1, 3, 6 and 8, with gaps and no 0, so a cast from an arbitrary stored number
        /// can give an unnamed value.
        /// </summary>
        CoalBanDug=1,
        CoalCycalDug=3,
        TunnlBanDug=6,
        TunnlCycalDug=8
    }

    public enum EnumDugFaceCutType
    {
        JuXingType = 0,
        GongXingType = 1,
        TiXingType = 2
    }

    public enum EnumCoalTunnlSuportType
    {
        hypreSP = 1,
        MonSp = 2,
        WoodSp = 3,
        UXingGang = 4,
        MaoGan = 5,
        MaoPen = 6,
        MaoWang = 7,
        QiXuan = 8,
        GongZiGang = 9,
        MuCai = 10,
        JianDan = 11,
        BeiBan = 12,
        WuZhiHu = 13
    }
    public enum EnumDugTunnlSuportType
    {
        /// <summary>
        /// WoodSp (3) and the members at 4, 5 and 6 share their numbers with WoodSp, UXingGang,
        /// MaoGan and MaoPen in EnumCoalTunnlSuportType. A cast between the two enums maps these
        /// one to one, and the other coal-tunnel values have no counterpart here.
        /// </summary>
        WoodSp=3,
        USteelSp = 4,
        AnchorStaffSp = 5,
        AnchorGush=6,
    }

    public enum EnumPrewarningUseType
    {
        /// <summary>
        /// Two distinct bits, so both uses can be held at once as 0x3.
        /// </summary>
        SirenPrewarning = 0x1,
        ForecastPrewarning=0x2,
    }
    
    public enum EnumSirenSynGrade
    {
        NoDanger=0,
        Danger=1
    }
    /// <summary>
    /// 预警分级 Ver1.0（3级）
    /// 绿色、黄色、红色
    /// </summary>
    public enum EnumForecastSynGrade
    {
        /// <summary>
        /// Value order follows green, yellow, red, so a larger number is a later grade in that
        /// sequence; GreenAlert is also the default.
        /// </summary>
        GreenAlert =0 ,
        YellowAlert =1 ,
        RedAlert =2 ,
    }

    /// <summary>
    /// Each sheet kind is a distinct power of two from 1 to 16, so several kinds can be held in one
    /// value; for example CoalFaceHeadSheet | CoalFaceFootSheet = 2 | 8 = 10.
    /// </summary>
    public enum EnumOutburstSheetType
    {
        /// <summary>
        /// 巷道综合信息卡
        /// </summary>
        DugFaceSheet = 1,
        /// <summary>
        /// 煤巷头部信息卡
        /// </summary>
        CoalFaceHeadSheet = 2,
        /// <summary>
        /// 煤巷机头尾信息卡
        /// </summary>
        CoalFaceOHeadSheet = 4,
        /// <summary>
        /// 煤巷机尾信息卡
        /// </summary>
        CoalFaceFootSheet = 8,
        /// <summary>
        /// 煤巷机中信息卡
        /// </summary>
        CoalFaceMidSheet = 16,
    }

    /// <summary>
    /// 巷道类型
    /// </summary>
    public enum EnumWorkFaceType
    {
        /// <summary>
        /// These are 0-based while EnumGuiPurposeType uses bits, and 1 &lt;&lt; value converts the
        /// first three: ExcavatedWorkFace 2 gives 1 &lt;&lt; 2 = 4, the ExcavatedWorkFace purpose
        /// bit. UnknownWorkFace 99 has no such bit.
        /// </summary>
        CoalDigWorkFace = 0,
        CrossWorkFace = 1,
        ExcavatedWorkFace = 2,
        UnknownWorkFace = 99
    }
    /// <summary>
    /// 巷道开拓状态
    /// </summary>
    public enum EnumWorkFaceState
    {
        IsWorking=0,
        IsDeserted=1
    }
    /// <summary>
    /// 设计巷道状态
    /// </summary>
    public enum EnumDesignTunnStatus
    {
        Design=0,
        Construct=1,
        Finish=2,
    }
    /// <summary>
    /// 图件类型
    /// </summary>
    public enum EnumDrawingType
    {
        /// <summary>
        /// Each drawing kind takes its own bit, so the six main kinds OR together to 0x3F.
        /// OtherDrawing jumps to 0x100, leaving 0x40 and 0x80 unassigned.
        /// </summary>
        DugFaceDrawing=0x1,
        CoalFaceDrawing=0x2,
        FVDDrawing=0x4,
        FVCDrawing=0x8,
        PMDDrawing=0x10,
        PMCDrawing=0x20,
        //图纸或照片等杂项
        OtherDrawing=0x100
    }

    /// <summary>
    /// 巷道类型
    /// </summary>
    public enum EnumTunnelType
    {
        DesignTunnel = 0,
        ConstructTunnel = 1
    }

    public enum EnumOutburstDangerGrade
    {
        None = 0,
        Intimidatory = 1,
        Normal = 2,
        Serious = 3,
    }

    public enum EnumShpLayerField
    {
        /// <summary>
        /// Values are sparse (1, 2, 3, 4, 6, 8 and on up to 21), so they can't serve as a count or
        /// a dense index range.
        /// </summary>
        FID = 1,
        Shape = 2,
        Id = 3,
        WKFaceID = 4,
        DrawingID = 6,
        ElementID = 8,
        DWType = 12,
        ViewType = 14,//绘制类型图纸但被投影至平台面或剖面时用到
        EleType = 16,//定性为符号TIN等
        ShapeType = 19,//定性为（点线面等）具体值为OIMSDataTools的EnumOIMSShapeType
        DispName = 21,
    }

    /// <summary>
    /// 比较运算符
    /// </summary>
    public enum EnumOperation
    {
        DaYu = 0,
        DaDengYu = 1,
        XiaoYu = 2,
        XiaoDengYu = 3,
        DengYu = 4
    }

    /// <summary>
    /// Values are 1, 3, 6 and 0x100 (256), with Other set far from the rest.
    /// </summary>
    public enum EnumOIMSElementType
    {
        /// <summary>
        /// 掘进巷道（本期工程）
        /// </summary>
        ConstractTunnl=1,
        /// <summary>
        /// 设计巷道
        /// </summary>
        DesignTunnl=3,
        /// <summary>
        /// 结构中心线
        /// </summary>
        Structure=6,
        /// <summary>
        /// 其他类型
        /// </summary>
        Other=0x0100
    }
    /// <summary>
    /// Only the odd values 1, 3 and 5 are used, and there is no 0 member.
    /// </summary>
    public enum EnumOIMSElmentShapeType
    {
        TunnlLeft=1,
        TunnlRight=3,
        TunnlCenter=5
    }
    /// <summary>
    /// 图层类型
    /// </summary>
    public enum EnumOIMSLayer
    {
        /// <summary>
        /// The tens digit groups the layers: 1x cut view, 2x planform, 3x section and 6x the Pub
        /// layers. So value / 10 gives the group, e.g. PlanformViewPnt 23 / 10 = 2.
        /// </summary>
        CutViewPolygon=11,
        CutViewLine=13,
        CutViewReferenceLine =15,
        CutViewPnt =17,
        PlanformViewLine = 21,
        PlanformViewPnt = 23,
        PlanformViewPolygon = 25,
        PlanformViewReferenceLine = 27,
        SectionReferenceLine = 31,
        SectionViewPnt = 33,
        SectionViewPolygon = 35,
        SectionViewPolyline = 37,
        PubPlanformDrillLineLayer = 61,
        PubPlanformTunlLineLayer = 62,
        PubPlanformDrillPointLayer = 63,
        PubCutViewTunnlLayer = 64,

    }
    public enum EnumOIMSShapeType
    {
        /// <summary>
        /// 表示点类型
        /// </summary>
        OIMSPoint=11,
        /// <summary>
        /// 表示线类型
        /// </summary>
        OIMSLine=31,
        /// <summary>
        /// 表示多边形类型
        /// </summary>
        OIMSPolygon=51
    }
    /// <summary>
    /// 工作面的进度类型
    /// 进度可能由于多种原因变化，包括工作面的调整，钻孔变化，和工作面相关数据条件变化
    /// </summary>
    public enum EnumWorkFaceAdvanceType
    {
        ModifyShape=0,
        ModifyGuiValue=1,
        ModifyKJValue=2,
        /// <summary>
        /// ModifyUnknown is 4, skipping 3, so the members are not a continuous range.
        /// </summary>
        ModifyUnknown=4
    }

    public enum EnumAlertType
    {
        AlertChaoJue = 0,
        AlertChaoBiao = 1,
        AlertGouZao = 2,
        AlertQiTa = 99

    }
    /// <summary>
    /// PrivateLayer (0x5) and SQLTable (0x9) both contain bit 0x1, the PublicLayer value, so a mask
    /// test for PublicLayer is true for all three; compare layer types by equality.
    /// </summary>
    public enum enuLayerType { PublicLayer = 0x1, PrivateLayer = 0x5, SQLTable = 0x9 };

    public enum EnumExvMethod
    {
        /// <summary>
        /// Hex literals here form the plain sequence 1–5 and are not bits.
        /// </summary>
        ZhongHeJiXieHua = 0x1,
        ZhongHeJiXieHuaFangDingMei = 0x2,
        FangPao = 0x3,
        ShouGongWaJue = 0x4,
        PuTongFangDing = 0x5
    }

    public enum EnumQulGuiScore
    {
        None = 0,
        Having = 1,
        Serious = 2
    }

    public enum EnumWallType
    {
        NiYan = 1,
        ShiHuiYan = 2,
        YeYan = 3,
        ShaYan = 4
    }

    public enum EnumCoalyType
    {
        WoodCoal=0 ,
        LongFlameCoal=1 ,
        GasCoal=2 ,
        FatCoal=3 ,
        PrimaryCokingCoal=4 ,
        LeanCoal=5 ,
        MeagerCoal=6 ,
        Anthracite=7 ,
        /// <summary>
        /// UnknownRType is 65535, the largest 16-bit unsigned value, set well apart from the 0–7
        /// coal types.
        /// </summary>
        UnknownRType=65535
    }

    public enum EnumBoreMeaType
    {
        DugChaoQianC = 0,
        DugHangBangShC = 1,
        DugDiBanChC = 2,
        CoalChaoQianC = 3,
        CoalShC = 4,
        CoalDiBanChC = 5,
        CaolShanXShC = 6
    }

    public enum EnumDugTaskType
    {
        Unknown = 0,
        ShotFiring = 1,
        Drill = 2,
        Tunnelling = 3,
        Break = 4
    }

    /// <summary>
    /// 定义过滤检验高潜值钻孔方式
    /// </summary>
    public enum EnumSide
    {
        /// <summary>
        /// Values are RightSide 1, LeftSide 2, TopSide 5 (4|1) and BottomSide 9 (8|1). The top and
        /// bottom codes share bit 1 with RightSide, so tell sides apart by equality rather than by
        /// masking.
        /// </summary>
        TopSide = 5,
        BottomSide = 9,
        LeftSide=2,
        RightSide=1
    }
    public enum EnumBoreFyPosition
    {
        Left=0,
        Right=1
    }
    public enum EnumBoreDescriptType
    {
        BoreInfo=0,
        GasInfo=1
    }

    public enum EnumMeaPosition
    {
        /// <summary>
        /// 主巷道布置钻孔
        /// </summary>
        MTunn =0,
        /// <summary>
        /// 副巷道布置钻孔
        /// </summary>
        WTunn =1,
        /// <summary>
        /// 切巷道布置钻孔
        /// </summary>
        CutTunn =2,
        /// <summary>
        /// 通用，不详，伤，或巷道布置钻孔
        /// </summary>
        Tunn =3,
        /// <summary>
        /// 底板巷道布置钻孔
        /// </summary>
        DiBanTunn = 4
    }

    /// <summary>
    /// 钻孔用途
    /// </summary>
    public enum EnumBoreUseType
    {
        /// <summary>
        /// 预测孔
        /// </summary>
        Forecast=0,
        /// <summary>
        /// 检验孔
        /// </summary>
        Checkout=1,
        /// <summary>
        /// 专门用途-抽放孔
        /// </summary>
        MeaChouFang=2,
        /// <summary>
        /// 专门用孔--排放孔
        /// </summary>
        MeaPaiFang = 3
    }

    /// <summary>
    /// OIMS绘图工具类型
    /// </summary>
    public enum EnumOIMSDrawingToolType
    {
        /// <summary>
        /// Tool codes run from 11 to 20 with gaps at 13, 14 and 19, and OtherTool is 99.
        /// </summary>
        DesginTunnlTool=11,
        ConstractTunnlTool=12,
        FVCDrillTool=15,
        CuoShiChaoqainKongTool=16,
        HangBangKong=17,
        DebanKongTool=18,
        CutLineTool=20,
        OtherTool=99
    }
    /// <summary>
    /// 实体点捕捉类型
    /// </summary>
    public enum EnumSnapPointType
    {
        LineVertex=1,
        /// <summary>
        /// SinglePoint is 0 although listed second, so default(EnumSnapPointType) is SinglePoint.
        /// </summary>
        SinglePoint=0,
        LineEndPoint=2,
        LinePartMidPoint=3,
        LinePartVertPoint=4,
        LinePartNearestPoint=5
    }
}
