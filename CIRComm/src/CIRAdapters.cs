/*
 * Holds one ready-built adapter per message code in public static fields and creates all of them
 * in the static constructor. Each adapter wraps a new LocalDeal object of the matching number and
 * is reached through its field, such as MAdapter8010 for the service list request handled in
 * Adapter8010. Every caller that reads a given field gets the same adapter object.
 */
namespace CIRComm
{
    /// <summary>
    /// A static class cannot be instantiated, so these fields are the only way to reach its
    /// adapters. The fields are not readonly, so an assignment elsewhere changes the adapter every
    /// later caller gets.
    /// </summary>
    public static class CIRAdapters
    {
        /// <summary>
        /// 文件导入进度查询
        /// </summary>
        public static Adapter1104 MAdapter1104;

        /// <summary>
        /// 获取实例目录成员
        /// </summary>
        public static Adapter1109 MAdapter1109;

        /// <summary>
        /// 对象克隆
        /// </summary>
        public static Adapter1121 MAdapter1121;

        /// <summary>
        /// 实例同步
        /// </summary>
        public static Adapter1122 MAdapter1122;

        /// <summary>
        /// 实例批量创建
        /// </summary>
        public static Adapter1123 MAdapter1123;

        /// <summary>
        /// 获取表分区信息
        /// </summary>
        public static Adapter1130 MAdapter1130;

        /// <summary>
        /// 获取场景历史数据
        /// </summary>
        public static Adapter1157 MAdapter1157;

        /// <summary>
        /// 获取场景历史数据
        /// </summary>
        public static Adapter1157_Tick MAdapter1157_Tick;

        /// <summary>
        /// 获取场景实例当前值
        /// </summary>
        public static Adapter1190 MAdapter1190;

        /// <summary>
        /// 创建场景成员
        /// </summary>
        public static Adapter1201 MAdapter1201;

        /// <summary>
        /// 删除场景成员
        /// </summary>
        public static Adapter1202 MAdapter1202;

        /// <summary>
        /// 插入场景成员
        /// </summary>
        public static Adapter1209 MAdapter1209;

        /// <summary>
        /// 修改场景成员
        /// </summary>
        public static Adapter1203 MAdapter1203;

        /// <summary>
        /// 移动场景成员
        /// </summary>
        public static Adapter1204 MAdapter1204;

        /// <summary>
        /// 获取场景成员详细
        /// </summary>
        public static Adapter1205 MAdapter1205;

        /// <summary>
        /// 获取实时数据
        /// </summary>
        public static Adapter1330 MAdapter1330;

        /// <summary>
        /// 获取实时数据
        /// </summary>
        public static Adapter1330_Tick MAdapter1330_Tick;

        /// <summary>
        /// 获取瞬时数据
        /// </summary>
        public static Adapter1331 MAdapter1331;

        /// <summary>
        /// 获取瞬时数据
        /// </summary>
        public static Adapter1331_Tick MAdapter1331_Tick;

        /// <summary>
        /// 获取关系元组逆向成员
        /// </summary>
        public static Adapter1501 MAdapter1501;

        /// <summary>
        /// 获取关系元组正向成员
        /// </summary>
        public static Adapter1502 MAdapter1502;

        /// <summary>
        /// 创建关系元组成员
        /// </summary>
        public static Adapter1511 MAdapter1511;

        /// <summary>
        /// 获取关系元组全部成员
        /// </summary>
        public static Adapter1581 MAdapter1581;

        /// <summary>
        /// 查询测点历史数据
        /// </summary>
        public static Adapter1601 MAdapter1601;

        /// <summary>
        /// 查询测点历史数据
        /// </summary>
        public static Adapter1601_Tick MAdapter1601_Tick;

        /// <summary>
        /// 获取测点当前值
        /// </summary>
        public static Adapter1611 MAdapter1611;

        /// <summary>
        /// 获取测点暂存值
        /// </summary>
        public static Adapter1612 MAdapter1612;

        /// <summary>
        /// 系统日志综合查询
        /// </summary>
        public static Adapter1621 MAdapter1621;

        /// <summary>
        /// 获取工况配置跳变下限
        /// </summary>
        public static Adapter1630 MAdapter1630;

        /// <summary>
        /// 查询测点历史数据-按大类
        /// </summary>
        public static Adapter1631 MAdapter1631;

        /// <summary>
        /// 查询测点历史数据-按大类
        /// </summary>
        public static Adapter1631_Tick MAdapter1631_Tick;

        /// <summary>
        /// 查询指定时间之前的历史数据
        /// </summary>
        public static Adapter1632 MAdapter1632;

        /// <summary>
        /// 查询测点历史数据-按大小类参数
        /// </summary>
        public static Adapter1639 MAdapter1639;

        /// <summary>
        /// 查询测点历史数据-按大小类
        /// </summary>
        public static Adapter1640 MAdapter1640;

        /// <summary>
        /// 新增同步服务组记录
        /// </summary>
        public static Adapter2601 MAdapter2601;

        /// <summary>
        /// 删除同步服务组记录
        /// </summary>
        public static Adapter2602 MAdapter2602;

        /// <summary>
        /// 根据条件运算得到关系元组
        /// </summary>
        public static Adapter2611 MAdapter2611;

        /// <summary>
        /// 根据条件运算得到关系元组
        /// </summary>
        public static Adapter2612 MAdapter2612;

        /// <summary>
        /// 根据条件运算得到所有测点
        /// </summary>
        public static Adapter2613 MAdapter2613;

        /// <summary>
        /// 创建历史数据
        /// </summary>
        public static Adapter2710 MAdapter2710;

        /// <summary>
        /// 活跃运行数据插入
        /// </summary>
        public static Adapter2711 MAdapter2711;

        /// <summary>
        /// 开始一次数据修约
        /// </summary>
        public static Adapter2712 MAdapter2712;

        /// <summary>
        /// 获取指定关系第一个树的有效信息
        /// </summary>
        public static Adapter2713 MAdapter2713;

        /// <summary>
        /// 根据主机ID查找上报数据导入信息
        /// </summary>
        public static Adapter2714 MAdapter2714;

        /// <summary>
        /// 创建实例配置
        /// </summary>
        public static Adapter2720 MAdapter2720;

        /// <summary>
        /// 高速锁定实例对象
        /// </summary>
        public static Adapter2721 MAdapter2721;

        /// <summary>
        /// 高速对象解锁
        /// </summary>
        public static Adapter2722 MAdapter2722;

        /// <summary>
        /// 创建测点配置
        /// </summary>
        public static Adapter2723 MAdapter2723;

        /// <summary>
        /// 修改实例配置
        /// </summary>
        public static Adapter2724 MAdapter2724;

        /// <summary>
        /// 获取场景实例配置
        /// </summary>
        public static Adapter2730 MAdapter2730;

        /// <summary>
        /// 获取场景成员实例
        /// </summary>
        public static Adapter2736 MAdapter2736;

        /// <summary>
        /// 获取场景属性VW
        /// </summary>
        public static Adapter2737 MAdapter2737;

        /// <summary>
        /// 获取场景自动测试成员
        /// </summary>
        public static Adapter2738 MAdapter2738;

        /// <summary>
        /// 获取计算实例配置
        /// </summary>
        public static Adapter2740 MAdapter2740;

        /// <summary>
        /// 设置计算实例告警配置参数
        /// </summary>
        public static Adapter2741 MAdapter2741;

        /// <summary>
        /// 获取场景实例配置
        /// </summary>
        public static Adapter2750 MAdapter2750;

        /// <summary>
        /// 获取计算实例配置
        /// </summary>
        public static Adapter2751 MAdapter2751;

        /// <summary>
        /// 查询日志
        /// </summary>
        public static Adapter3001 MAdapter3001;

        /// <summary>
        /// 获取单个统计视图基本属性
        /// </summary>
        public static Adapter3010 MAdapter3010;

        /// <summary>
        /// 获取单个告警视图基本属性
        /// </summary>
        public static Adapter3011 MAdapter3011;

        /// <summary>
        /// 创建统计视图
        /// </summary>
        public static Adapter3101 MAdapter3101;

        /// <summary>
        /// 获取统计视图成员
        /// </summary>
        public static Adapter3102 MAdapter3102;

        /// <summary>
        /// 修改统计视图属性
        /// </summary>
        public static Adapter3103 MAdapter3103;

        /// <summary>
        /// 修改统计视图成员
        /// </summary>
        public static Adapter3104 MAdapter3104;

        /// <summary>
        /// 获取统计视图属性VW
        /// </summary>
        public static Adapter3151 MAdapter3151;

        /// <summary>
        /// 创建告警视图
        /// </summary>
        public static Adapter3161 MAdapter3161;

        /// <summary>
        /// 获取告警视图成员
        /// </summary>
        public static Adapter3162 MAdapter3162;

        /// <summary>
        /// 获取告警视图属性VW
        /// </summary>
        public static Adapter3169 MAdapter3169;

        /// <summary>
        /// 创建结果集
        /// </summary>
        public static Adapter3203 MAdapter3203;

        /// <summary>
        /// 根据条件创建结果集
        /// </summary>
        public static Adapter3204 MAdapter3204;

        /// <summary>
        /// 添加结果集成员
        /// </summary>
        public static Adapter3205 MAdapter3205;

        /// <summary>
        /// 移除结果集成员
        /// </summary>
        public static Adapter3206 MAdapter3206;

        /// <summary>
        /// 获取结果集基本属性
        /// </summary>
        public static Adapter3208 MAdapter3208;

        /// <summary>
        /// 修改结果集基本属性
        /// </summary>
        public static Adapter3209 MAdapter3209;

        /// <summary>
        /// 获取结果集成员
        /// </summary>
        public static Adapter3210 MAdapter3210;

        /// <summary>
        /// 获取结果集成员属性
        /// </summary>
        public static Adapter3230 MAdapter3230;

        /// <summary>
        /// 获取当前日志缓存
        /// </summary>
        public static Adapter3302 MAdapter3302;

        /// <summary>
        /// 搜索日志
        /// </summary>
        public static Adapter3310 MAdapter3310;

        /// <summary>
        /// 获取数据库分区信息
        /// </summary>
        public static Adapter3901 MAdapter3901;

        /// <summary>
        /// 删除数据库分区节点数据
        /// </summary>
        public static Adapter3902 MAdapter3902;

        /// <summary>
        /// 创建命名组
        /// </summary>
        public static Adapter8001 MAdapter8001;

        /// <summary>
        /// 删除命名组
        /// </summary>
        public static Adapter8002 MAdapter8002;

        /// <summary>
        /// 修改命名组
        /// </summary>
        public static Adapter8003 MAdapter8003;

        /// <summary>
        /// 获取服务信息列表
        /// </summary>
        public static Adapter8010 MAdapter8010;

        /// <summary>
        /// 获取远程视图树XML
        /// </summary>
        public static Adapter8030 MAdapter8030;

        /// <summary>
        /// 获取主机信息列表
        /// </summary>
        public static Adapter8041 MAdapter8041;

        /// <summary>
        /// 创建工程组
        /// </summary>
        public static Adapter8042 MAdapter8042;

        /// <summary>
        /// 修改工程组
        /// </summary>
        public static Adapter8043 MAdapter8043;

        /// <summary>
        /// 获取工程组成员信息
        /// </summary>
        public static Adapter8045 MAdapter8045;

        /// <summary>
        /// 修改用户信息
        /// </summary>
        public static Adapter8051 MAdapter8051;

        /// <summary>
        /// 获取用户信息
        /// </summary>
        public static Adapter8052 MAdapter8052;

        /// <summary>
        /// 修改用户登录密码
        /// </summary>
        public static Adapter8057 MAdapter8057;

        /// <summary>
        /// 获取远程目录树XML
        /// </summary>
        public static Adapter8058 MAdapter8058;

        /// <summary>
        /// 保存远程视图树XML
        /// </summary>
        public static Adapter8059 MAdapter8059;

        /// <summary>
        /// 获取远程目录树XML
        /// </summary>
        public static Adapter8061 MAdapter8061;

        /// <summary>
        /// 远程上载文件
        /// </summary>
        public static Adapter8062 MAdapter8062;

        /// <summary>
        /// 获取消息类型清单
        /// </summary>
        public static Adapter8063 MAdapter8063;

        /// <summary>
        /// 获取个人消息定义
        /// </summary>
        public static Adapter8064 MAdapter8064;

        /// <summary>
        /// 设置个人消息定义
        /// </summary>
        public static Adapter8065 MAdapter8065;

        /// <summary>
        /// 获取运行环境配置
        /// </summary>
        public static Adapter8067 MAdapter8067;

        /// <summary>
        /// 保存运行环境配置
        /// </summary>
        public static Adapter8068 MAdapter8068;
        
        /// <summary>
        /// The runtime runs a static constructor once, before the first access to any static member
        /// of the class. Reading any single field therefore builds all 101 adapters at that moment.
        /// If any adapter or LocalDeal constructor throws, the type fails with a
        /// TypeInitializationException, and every later access to CIRAdapters throws as well.
        /// </summary>
        static CIRAdapters()
        {
            // Every line follows one pattern: a new adapter wrapping a newly created LocalDeal, so
            // no two adapters share a LocalDeal object.
            MAdapter1104 = new Adapter1104(new LocalDeal1104());
            MAdapter1109 = new Adapter1109(new LocalDeal1109());
            MAdapter1121 = new Adapter1121(new LocalDeal1121());
            MAdapter1122 = new Adapter1122(new LocalDeal1122());
            MAdapter1123 = new Adapter1123(new LocalDeal1123());
            MAdapter1130 = new Adapter1130(new LocalDeal1130());
            MAdapter1157 = new Adapter1157(new LocalDeal1157());
            // The _Tick variant takes LocalDeal1157 rather than a LocalDeal of its own name, as
            // the 1330, 1331, 1601 and 1631 _Tick variants below do. It still gets a separate
            // instance from the one given to MAdapter1157.
            MAdapter1157_Tick = new Adapter1157_Tick(new LocalDeal1157());
            MAdapter1190 = new Adapter1190(new LocalDeal1190());
            MAdapter1201 = new Adapter1201(new LocalDeal1201());
            MAdapter1202 = new Adapter1202(new LocalDeal1202());
            // 1209 is created before 1203. No assignment here reads another field, so the order
            // only decides which constructor runs first.
            MAdapter1209 = new Adapter1209(new LocalDeal1209());
            MAdapter1203 = new Adapter1203(new LocalDeal1203());
            MAdapter1204 = new Adapter1204(new LocalDeal1204());
            MAdapter1205 = new Adapter1205(new LocalDeal1205());
            MAdapter1330 = new Adapter1330(new LocalDeal1330());
            MAdapter1330_Tick = new Adapter1330_Tick(new LocalDeal1330());
            MAdapter1331 = new Adapter1331(new LocalDeal1331());
            MAdapter1331_Tick = new Adapter1331_Tick(new LocalDeal1331());
            MAdapter1501 = new Adapter1501(new LocalDeal1501());
            MAdapter1502 = new Adapter1502(new LocalDeal1502());
            MAdapter1511 = new Adapter1511(new LocalDeal1511());
            MAdapter1581 = new Adapter1581(new LocalDeal1581());
            MAdapter1601 = new Adapter1601(new LocalDeal1601());
            MAdapter1601_Tick = new Adapter1601_Tick(new LocalDeal1601());
            MAdapter1611 = new Adapter1611(new LocalDeal1611());
            MAdapter1612 = new Adapter1612(new LocalDeal1612());
            MAdapter1621 = new Adapter1621(new LocalDeal1621());
            MAdapter1630 = new Adapter1630(new LocalDeal1630());
            MAdapter1631 = new Adapter1631(new LocalDeal1631());
            MAdapter1631_Tick = new Adapter1631_Tick(new LocalDeal1631());
            MAdapter1632 = new Adapter1632(new LocalDeal1632());
            MAdapter1639 = new Adapter1639(new LocalDeal1639());
            MAdapter1640 = new Adapter1640(new LocalDeal1640());
            MAdapter2601 = new Adapter2601(new LocalDeal2601());
            MAdapter2602 = new Adapter2602(new LocalDeal2602());
            MAdapter2611 = new Adapter2611(new LocalDeal2611());
            MAdapter2612 = new Adapter2612(new LocalDeal2612());
            MAdapter2613 = new Adapter2613(new LocalDeal2613());
            MAdapter2710 = new Adapter2710(new LocalDeal2710());
            MAdapter2711 = new Adapter2711(new LocalDeal2711());
            MAdapter2712 = new Adapter2712(new LocalDeal2712());
            MAdapter2713 = new Adapter2713(new LocalDeal2713());
            MAdapter2714 = new Adapter2714(new LocalDeal2714());
            MAdapter2720 = new Adapter2720(new LocalDeal2720());
            MAdapter2721 = new Adapter2721(new LocalDeal2721());
            MAdapter2722 = new Adapter2722(new LocalDeal2722());
            MAdapter2723 = new Adapter2723(new LocalDeal2723());
            MAdapter2724 = new Adapter2724(new LocalDeal2724());
            MAdapter2730 = new Adapter2730(new LocalDeal2730());
            MAdapter2736 = new Adapter2736(new LocalDeal2736());
            MAdapter2737 = new Adapter2737(new LocalDeal2737());
            MAdapter2738 = new Adapter2738(new LocalDeal2738());
            MAdapter2740 = new Adapter2740(new LocalDeal2740());
            MAdapter2741 = new Adapter2741(new LocalDeal2741());
            MAdapter2750 = new Adapter2750(new LocalDeal2750());
            MAdapter2751 = new Adapter2751(new LocalDeal2751());
            MAdapter3001 = new Adapter3001(new LocalDeal3001());
            MAdapter3010 = new Adapter3010(new LocalDeal3010());
            MAdapter3011 = new Adapter3011(new LocalDeal3011());
            MAdapter3101 = new Adapter3101(new LocalDeal3101());
            MAdapter3102 = new Adapter3102(new LocalDeal3102());
            MAdapter3103 = new Adapter3103(new LocalDeal3103());
            MAdapter3104 = new Adapter3104(new LocalDeal3104());
            MAdapter3151 = new Adapter3151(new LocalDeal3151());
            MAdapter3161 = new Adapter3161(new LocalDeal3161());
            MAdapter3162 = new Adapter3162(new LocalDeal3162());
            MAdapter3169 = new Adapter3169(new LocalDeal3169());
            MAdapter3203 = new Adapter3203(new LocalDeal3203());
            MAdapter3204 = new Adapter3204(new LocalDeal3204());
            MAdapter3205 = new Adapter3205(new LocalDeal3205());
            MAdapter3206 = new Adapter3206(new LocalDeal3206());
            MAdapter3208 = new Adapter3208(new LocalDeal3208());
            MAdapter3209 = new Adapter3209(new LocalDeal3209());
            MAdapter3210 = new Adapter3210(new LocalDeal3210());
            MAdapter3230 = new Adapter3230(new LocalDeal3230());
            MAdapter3302 = new Adapter3302(new LocalDeal3302());
            MAdapter3310 = new Adapter3310(new LocalDeal3310());
            MAdapter3901 = new Adapter3901(new LocalDeal3901());
            MAdapter3902 = new Adapter3902(new LocalDeal3902());
            MAdapter8001 = new Adapter8001(new LocalDeal8001());
            MAdapter8002 = new Adapter8002(new LocalDeal8002());
            MAdapter8003 = new Adapter8003(new LocalDeal8003());
            // MAdapter8010 sends the fixed "0|" body and fills CommInfo.mRecvInfo8010.InfoList
            // from the reply.
            MAdapter8010 = new Adapter8010(new LocalDeal8010());
            MAdapter8030 = new Adapter8030(new LocalDeal8030());
            MAdapter8041 = new Adapter8041(new LocalDeal8041());
            MAdapter8042 = new Adapter8042(new LocalDeal8042());
            MAdapter8043 = new Adapter8043(new LocalDeal8043());
            // MAdapter8045 only reports success or failure; its reply body is not parsed.
            MAdapter8045 = new Adapter8045(new LocalDeal8045());
            // 8051 and 8057 send user data from CommInfo.mSendInfo8051 and mSendInfo8057. 8052 and
            // 8058 store their whole reply body as text without splitting it.
            MAdapter8051 = new Adapter8051(new LocalDeal8051());
            MAdapter8052 = new Adapter8052(new LocalDeal8052());
            MAdapter8057 = new Adapter8057(new LocalDeal8057());
            MAdapter8058 = new Adapter8058(new LocalDeal8058());
            // 8059 sends a group name and XML text as two '|'-terminated fields and keeps only the
            // outcome.
            MAdapter8059 = new Adapter8059(new LocalDeal8059());
            MAdapter8061 = new Adapter8061(new LocalDeal8061());
            MAdapter8062 = new Adapter8062(new LocalDeal8062());
            // 8063 and 8064 rebuild MessageContainer lists from counted '&' records. 8065 sends
            // back only the entries whose Issubscribe is ECtlBool.False.
            MAdapter8063 = new Adapter8063(new LocalDeal8063());
            MAdapter8064 = new Adapter8064(new LocalDeal8064());
            MAdapter8065 = new Adapter8065(new LocalDeal8065());
            // 8067 reads and 8068 writes the same six '|'-separated settings in the same order.
            MAdapter8067 = new Adapter8067(new LocalDeal8067());
            MAdapter8068 = new Adapter8068(new LocalDeal8068());
        }
    }
}
