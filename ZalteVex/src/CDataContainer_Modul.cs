/*
 * Keeps the modules of one flow in a list, tied to the owning flow, whose StartModul it sets and
 * checks. Within this class, modules enter the list only through Add, which checks the name,
 * builds the CData_Modul, appends it and raises ModulCountChanged. The Create overloads wrap Add,
 * show a CIRException in a message box and return null on failure. Create() and Create(string)
 * also make a module the parent's StartModul when it is the only one in the list. MTree rebuilds a
 * tree from the modules' LastModul links on every read, and Open, only while the state is
 * ostClose, clears the list and loads sample modules.
 */
using System;
using System.Collections.Generic;
using FensaNia;
using System.Windows;
using CIRResources;

namespace ZalteVex
{
    /// <summary>
    /// 模块数据容器
    /// </summary>
    [Serializable]
    public class CDataContainer_Modul : IDisposable
    {
        /// <summary>
        /// 模块列表
        /// </summary>
        private List<CData_Modul> mList;
        /// <summary>
        /// 操作状态
        /// </summary>
        private EOptionState mOptionState;
        /// <summary>
        /// 所属的dag模块
        /// </summary>
        private CData_Flow mParent;
        /// <summary>
        /// 新建流程的时候自动添加测试数据
        /// </summary>
        private void AddTestData()
        {
            // Only a flow whose FlowName is exactly "ecifflow1" gets the sample modules; the
            // string == comparison is case-sensitive, so any other spelling adds nothing. mParent
            // is read here without a null check, so a container constructed with a null parent
            // throws NullReferenceException on this line.
            if (mParent.FlowName == "ecifflow1")
            {

                // Sample top-level module built from nested serial and parallel elements. Its two
                // include elements carry the names Sub_Flow1 and Sub_Flow2, which are exactly the
                // module names the Add calls below register, so those names correspond to modules
                // in this container only because all three are added in this same call.
                string ecifflow1_main = @"
<serial>
	<name>CRM_Main</name>
	<begin>
		<name>beginjob</name>
	</begin>
	<serial>
		<name>flow</name>
	  <exe>
		  <name>passday_crm</name>
		  <monititle>翻天作业</monititle>
	  </exe>
    <serial>
      <name>OCRM2C_TIME_24_ALL</name>
      <parallel>
        <name>OCRM2C_TIME_24_01</name>
        <job>
          <name>VER3TeltevanOrgManageTypeToOcrm</name>
          <progname>VER3TeltevanOrgManageTypeToOcrm</progname>
        </job>
        <include>
          <name>Sub_Flow1</name>
        </include>
       <job>
          <name>VER3TeltevanOrgMasterRelEmpToTmp</name>
          <progname>VER3TeltevanOrgMasterRelEmpToTmp</progname>
        </job>
      </parallel>
      <parallel>
        <name>OCRM2C_TIME_24_02</name>
        <job>
          <name>VER3CCBORGNonPlanTaskOcrm</name>
          <progname>VER3CCBORGNonPlanTaskOcrm</progname>
        </job>
       <include>
          <name>Sub_Flow2</name>
        </include>
      </parallel>
    </serial>
  </serial>
   <end>
		<name>endjob</name>
   </end>
</serial>
                ";

                // Smallest sample module: a serial root that holds only a begin step and an end
                // step, close to the skeleton GenNewModulXMLInfo builds but without its header
                // comment. The name element inside the XML differs from Sub_Flow1, the module name
                // Add registers it under, and GetByName looks modules up by the registered name.
                string Sub_Flow1 = @"
<serial>
    <name>SubFlow1</name>
	<begin>
		<name>Sub_Flow1_beginjob</name>
	</begin>

	<end>
		<name>Sub_Flow1_endjob</name>
	</end>
</serial>

";

                // Large sample module kept as a verbatim string, so the XML comments, indentation
                // and blank lines inside it become part of the text handed to Add. In a verbatim
                // string a double quote would have to be written doubled; the XML here uses none.
                // Its root name element also differs from the Sub_Flow2 name used for
                // registration.
                string Sub_Flow2 = @"
    <serial>
        <!--每日帐户导入流程   begin-->
        <begin>
            <name>ocrm2cenddddd</name>
        </begin>
        <maxnum>3</maxnum>
        <name>OCRM2C_MAIN</name>
        <ostr>OCRM2C_TIME_24,OCRM2C_TIME_07</ostr>
        <!--beginwork-->
        <serial>
            <name>OCRM2C_MAIN_BEGIN</name>
            <serial>
                <!--OCRM对公文件导入-->
                <name>G_OCRM2C_FILE</name>
                <serial>
                    <monititle>等待接收CCBS文件</monititle>
                    <name>ccbs_fileend</name>
                    <python>
                        <!--ccbs_fileend-->
                        <maxnum>0</maxnum>
                        <name>check_ccbs_fileend</name>
                        <progname>$workhome/bin/comm/checkreadyfile.py</progname>
                        <para> -f OCRM2C_CCBS_%PROVINCES%_ORGData_READY_$wdatepath.xml -p $udifilepath -w $wdatepath </para>
                    </python>
                </serial>
                <serial>
                    <!--帐户数据导入MDB和OCRM begin-->
                    <monititle>取流程执行标志_CCBS</monititle>
                    <name>G_OCRM2C_02</name>
                    <lean>ccbs_fileend</lean>
                    <!--判断主流程和客户流程互斥 begin-->
                    <sh>
                        <maxnum>0</maxnum>
                        <name>getflag_ccbs</name>
                        <progname>$workhome/bin/ocrmo/etl/getprocessflag.sh</progname>
                        <para>$etldbname $etluser $etlpassword $ctlid $depgroupid</para>
                    </sh>
                    <sh>
                        <name>updateflag_ccbs</name>
                        <progname>$workhome/bin/ocrmo/etl/updateflag.sh</progname>
                        <para>$etldbname $etluser $etlpassword $ctlid taskflag  21</para>
                    </sh>
                    <!--判断主流程和客户流程互斥 end-->
                    <parallel>
                        <!--对公CCBS文件入MDB-->
                        <monititle>对公CCBS文件导入MDB</monititle>
                        <name>G_OCRM2C_0201</name>
                        <serial>
                            <!--ETL_OrgTdacn （并） begin-->
                            <name>G_OCRM2C_020101</name>
                            <python>
                                <name>getmdbfile_020101</name>
                                <progname>$workhome/bin/comm/getmdbfile.py</progname>
                                <para>  -f CCBS_%PROVINCES%_ETL_OrgTdacn_$wdatepath.dat -p $udifilepath -w $wdatepath -t $filedir </para>
                            </python>
                            <job>
                                <name>VER3DEPOSITTOMdb</name>
                                <progname>VER3DEPOSITTOMdb</progname>
                            </job>
                            <!--ETL_OrgTdacn （并）end -->
                        </serial>
                        <serial>
                            <!--ETL_OrgReacc （并） begin-->
                            <name>G_OCRM2C_020102</name>
                            <python>
                                <name>getmdbfile_020102</name>
                                <progname>$workhome/bin/comm/getmdbfile.py</progname>
                                <para>  -f CCBS_%PROVINCES%_ETL_OrgReacc_$wdatepath.dat -p $udifilepath -w $wdatepath -t $filedir </para>
                            </python>
                            <job>
                                <name>VER3TELTEVANReAccAccToMDB</name>
                                <progname>VER3TELTEVANReAccAccToMDB</progname>
                            </job>
                            <!--ETL_OrgReacc （并）end -->
                        </serial>
                        <serial>
                            <!--ETL_OrgLnlns （并） begin-->
                            <name>G_OCRM2C_020103</name>
                            <python>
                                <name>getmdbfile_020103</name>
                                <progname>$workhome/bin/comm/getmdbfile.py</progname>
                                <para>  -f CCBS_%PROVINCES%_ETL_OrgLnlns_$wdatepath.dat -p $udifilepath -w $wdatepath -t $filedir </para>
                            </python>
                            <job>
                                <name>VER3TELTEVANOrgLoanToMDB</name>
                                <progname>VER3TELTEVANOrgLoanToMDB</progname>
                            </job>
                            <!--ETL_OrgLnlns （并）end -->
                        </serial>
                        <serial>
                            <!--ETL_OrgSaacn （并） begin-->
                            <name>G_OCRM2C_020104</name>
                            <python>
                                <name>getmdbfile_020104</name>
                                <progname>$workhome/bin/comm/getmdbfile.py</progname>
                                <para>   -f CCBS_%PROVINCES%_ETL_OrgSaacn_$wdatepath.dat -p $udifilepath -w $wdatepath -t $filedir </para>
                            </python>
                            <job>
                                <name>VER3TeltevanOrgSavingHToMDBAdded</name>
                                <progname>VER3TeltevanOrgSavingHToMDBAdded</progname>
                            </job>
                            <sh>
                                <name>load_G_OCRM2C_020104</name>
                                <progname>$workhome/bin/comm/load.sh</progname>
                                <para>$etldbname $etluser $etlpassword $db2loaddatapath/ccborgsaving/ETLSAACNACN.DEL ETLSAACNACN $loadcfgdir/ETLSAACNACN.cfg</para>
                            </sh>
                            <!--ETL_OrgSaacn （并）end -->
                        </serial>
                        <serial>
                            <!--ETL_OrgSaamt （并） begin-->
                            <name>G_OCRM2C_020105</name>
                            <python>
                                <name>getmdbfile_020105</name>
                                <progname>$workhome/bin/comm/getmdbfile.py</progname>
                                <para>  -f CCBS_%PROVINCES%_ETL_OrgSaamt_$wdatepath.dat -p $udifilepath -w $wdatepath -t $filedir </para>
                            </python>
                            <job>
                                <name>VER3TeltevanOrgSavingHToMDBCapitalAdded</name>
                                <progname>VER3TeltevanOrgSavingHToMDBCapitalAdded</progname>
                            </job>
                            <sh>
                                <name>load_G_OCRM2C_020105</name>
                                <progname>$workhome/bin/comm/load.sh</progname>
                                <para>$etldbname $etluser $etlpassword $db2loaddatapath/ccborgsaving/ETLSAACNAMT.DEL  ETLSAACNAMT $loadcfgdir/ETLSAACNAMT.cfg</para>
                            </sh>
                            <!--ETL_OrgSaamt （并）end -->
                        </serial>
                        <!--对公CCBS文件入MDB（并）-->
                    </parallel>
                    <parallel>
                        <monititle>MDB导入OCRM(CCBS)</monititle>
                        <name>G_OCRM2C_03</name>
                        <serial>
                            <name>G_OCRM2C_0301</name>
                            <serial>
                                <!--对公定存主档导入OCRM （并） begin-->
                                <name>G_OCRM2C_030101</name>
                                <job>
                                    <name>VER3ORGSAVING2OCRM</name>
                                    <progname>VER3ORGSAVING2OCRM</progname>
                                </job>
                                <parallel>
                                    <name>G_OCRM2C_03010101</name>
                                    <python>
                                        <name>UpdateFileToDb_0301010101</name>
                                        <maxnum>3</maxnum>
                                        <progname>$workhome/src/comm/python/UpdateFileToDb.py</progname>
                                    </python>
                                    <python>
                                        <name>UpdateFileToDb_0301010102</name>
                                        <maxnum>3</maxnum>
                                        <progname>$workhome/src/comm/python/UpdateFileToDb.py</progname>
                                                              </python>
                                </parallel>
                                <parallel>
                                    <name>G_OCRM2C_03010102</name>
                                    <python>
                                        <name>UpdateFileToDb_0301010201</name>
                                        <maxnum>1</maxnum>
                                        <progname>$workhome/src/comm/python/UpdateFileToDb.py</progname>
                                    </python>
                                    <python>
                                        <name>UpdateFileToDb_0301010202</name>
                                        <maxnum>1</maxnum>
                                        <progname>$workhome/src/comm/python/UpdateFileToDb.py</progname>
                                    </python>
                                </parallel>
                                <!--对公定存主档导入OCRM （并） end-->
                            </serial>
                            <serial>
                                <!--对公活期导入OCRM （并） begin-->
                                <name>G_OCRM2C_030102</name>
                                <job>
                                    <name>VER3TELTEVANOrgSavingToOCRM</name>
                                    <progname>VER3TELTEVANOrgSavingToOCRM</progname>
                                </job>
                                <parallel>
                                    <name>G_OCRM2C_03010201</name>
                                    <python>
                                        <name>UpdateFileToDb_0301020101</name>
                                        <maxnum>3</maxnum>
                                        <progname>$workhome/src/comm/python/UpdateFileToDb.py</progname>
                                    </python>
                                    <python>
                                        <name>UpdateFileToDb_0301020102</name>
                                        <maxnum>3</maxnum>
                                        <progname>$workhome/src/comm/python/UpdateFileToDb.py</progname>
                                    </python>
                                </parallel>
                                <parallel>
                                    <name>G_OCRM2C_03010202</name>
                                    <python>
                                        <name>UpdateFileToDb_0301020201</name>
                                        <maxnum>1</maxnum>
                                        <progname>$workhome/src/comm/python/UpdateFileToDb.py</progname>
                                    </python>
                                    <python>
                                        <name>UpdateFileToDb_0301020202</name>
                                        <maxnum>1</maxnum>
                                        <progname>$workhome/src/comm/python/UpdateFileToDb.py</progname>
                                    </python>
                                </parallel>
                                <!--对公活期导入OCRM （并） end-->
                            </serial>
                        </serial>
                        <serial>
                            <!--对公放款主档导入OCRM （并） begin-->
                            <name>G_OCRM2C_0302</name>
                            <job>
                                <name>VER3TELTEVANOrgLoanToOCRM</name>
                                <progname>VER3TELTEVANOrgLoanToOCRM</progname>
                            </job>
                            <parallel>
                                <name>UpdateFileToDb_030201</name>
                                <python>
                                    <name>UpdateFileToDb_03020101</name>
                                    <maxnum>3</maxnum>
                                    <progname>$workhome/src/comm/python/UpdateFileToDb.py</progname>
                                </python>
                                <python>
                                    <name>UpdateFileToDb_03020102</name>
                                    <maxnum>3</maxnum>
                                    <progname>$workhome/src/comm/python/UpdateFileToDb.py</progname>
                                </python>
                            </parallel>
                            <parallel>
                                <name>UpdateFileToDb_030202</name>
                                <python>
                                    <name>UpdateFileToDb_03020201</name>
                                    <maxnum>1</maxnum>
                                    <progname>$workhome/src/comm/python/UpdateFileToDb.py</progname>
                                </python>
                                <python>
                                    <name>UpdateFileToDb_03020202</name>
                                    <maxnum>1</maxnum>
                                    <progname>$workhome/src/comm/python/UpdateFileToDb.py</progname>
                                </python>
                            <!--对公放款主档导入OCRM （并） end-->
                            </parallel>
                        </serial>
                        <serial>
                            <!--银行承兑汇票导入OCRM （并） begin-->
                            <name>G_OCRM2C_0303</name>
                            <job>
                                <name>VER3TELTEVANReAccAccToOCRM</name>
                                <progname>VER3TELTEVANReAccAccToOCRM</progname>
                            </job>
                            <!--银行承兑汇票导入OCRM （并） end-->
                        </serial>
                    </parallel>
                </serial>
                <serial>
                    <monititle>等待接收CLPM文件</monititle>
                    <name>clpm_fileend</name>
                    <python>
                        <!--clpm_fileend-->
                        <maxnum>0</maxnum>
                        <name>check_clpm_fileend</name>
                        <progname>$workhome/bin/comm/checkreadyfile.py</progname>
                        <para> -f OCRM2C_CLPM_ORGData_READY_$wdatepath.xml -p $udifilepath -w $wdatepath </para>
                        <!--clpm_fileend-->
                    </python>
                </serial>
                <serial>
                    <monititle>取流程执行标志_CLPM</monititle>
                    <name>G_OCRM2C_04</name>
                    <lean>clpm_fileend</lean>
                    <!--判断主流程和客户流程互斥 begin-->
                    <sh>
                        <maxnum>0</maxnum>
                        <name>getflag_clpm</name>
                        <progname>$workhome/bin/ocrmo/etl/getprocessflag.sh</progname>
                        <para>$etldbname $etluser $etlpassword $ctlid $depgroupid</para>
                    </sh>
                    <sh>
                        <name>updateflag_clpm</name>
                        <progname>$workhome/bin/ocrmo/etl/updateflag.sh</progname>
                        <para>$etldbname $etluser $etlpassword $ctlid taskflag  31</para>
                    </sh>
                    <!--判断主流程和客户流程互斥 end-->
                    <parallel>
                        <!--对公CLPM文件入MDB（并）-->
                        <monititle>对公CLPM文件导入MDB</monititle>
                        <name>G_OCRM2C_0401</name>
                        <serial>
                            <!--ETL_InterEvalResult（并） begin-->
                            <name>G_OCRM2C_040101</name>
                            <python>
                                <name>getmdbfile_040101</name>
                                <progname>$workhome/bin/comm/getmdbfile.py</progname>
                                <para>  -f CLPM_ETL_InterEvalResult_$wdatepath.dat -p $udifilepath -w $wdatepath -t $filedir </para>
                            </python>
                            <job>
                                <name>VER3TELTEVANInterResultToMDB</name>
                                <progname>VER3TELTEVANInterResultToMDB</progname>
                            </job>
                            <!--ETL_InterEvalResult （并）end -->
                        </serial>
                        <serial>
                            <!--ETL_ClassificationResult （并） begin-->
                            <name>G_OCRM2C_040102</name>
                            <python>
                                <name>getmdbfile_040102</name>
                                <progname>$workhome/bin/comm/getmdbfile.py</progname>
                                <para>  -f CLPM_ETL_ClassificationResult_$wdatepath.dat -p $udifilepath -w $wdatepath -t $filedir </para>
                            </python>
                            <job>
                                <name>VER3CLASSTOMdb</name>
                                <progname>VER3CLASSTOMdb</progname>
                            </job>
                            <!--ETL_ClassificationResult （并） end-->
                        </serial>
                        <serial>
                            <!--ETL_AssetClsLoanS （并） begin-->
                            <name>G_OCRM2C_040103</name>
                            <python>
                                <name>getmdbfile_040103</name>
                                <progname>$workhome/bin/comm/getmdbfile.py</progname>
                                <para>  -f CLPM_ETL_AssetClsLoanS_INIT_$wdatepath.dat -p $udifilepath -w $wdatepath -t $filedir </para>
                            </python>
                            <job>
                                <name>VER3CLASSADDTOMdb</name>
                                <progname>VER3CLASSADDTOMdb</progname>
                            </job>
                            <!--ETL_AssetClsLoanS （并） end-->
                        </serial>
                        <!--对公CLPM文件入MDB（并）-->
                    </parallel>
                    <parallel>
                        <monititle>MDB导入OCRM(CLPM)</monititle>
                        <name>G_OCRM2C_0402</name>
                        <!--内部评级信息导入OCRM （并） begin-->
                        <job>
                            <name>VER3TELTEVANInterResultToOCRM</name>
                            <progname>VER3TELTEVANInterResultToOCRM</progname>
                        </job>
                        <!--内部评级信息导入OCRM （并） end-->
                        <serial>
                            <!--内部评级信息导入OCRM （并） begin-->
                            <name>G_OCRM2C_040201</name>
                            <!--十二级分类信息导入OCRM （并） begin-->
                            <job>
                                <name>VER3CCBORGLoanCat2OCRM</name>
                                <progname>VER3CCBORGLoanCat2OCRM</progname>
                            </job>
                            <python>
                                <name>UpdateFileToDb_04020101</name>
                                <maxnum>3</maxnum>
                                <progname>$workhome/src/comm/python/UpdateFileToDb.py</progname>
                            </python>
                            <python>
                                <name>UpdateFileToDb_04020102</name>
                                <maxnum>3</maxnum>
                                <progname>$workhome/src/comm/python/UpdateFileToDb.py</progname>
                            </python>
                            <python>
                                <name>UpdateFileToDb_04020103</name>
                                <maxnum>1</maxnum>
                                <progname>$workhome/src/comm/python/UpdateFileToDb.py</progname>
                            </python>
                            <python>
                                <name>UpdateFileToDb_04020104</name>
                                <maxnum>1</maxnum>
                                <progname>$workhome/src/comm/python/UpdateFileToDb.py</progname>
                            </python>
                            <!--十二级分类信息导入OCRM （并） end-->
                        </serial>
                    </parallel> 
                </serial>
            </serial> 
            <parallel>
                <monititle>OCRM所有反抽</monititle>
                <name>G_OCRM2C_07</name>
                <serial>
                    <name>G_OCRM2C_0701</name>
                    <!-- 更新贷款客户标志 begin-->
                    <job>
                        <name>VER3ISLOANCUST</name>
                        <progname>VER3ISLOANCUST</progname>
                    </job>
                    <!--更新贷款客户标志  begin-->
                    <!--反抽STACUSORG表 （并） begin-->
                    <job>
                        <name>VER2CusOrgToMDB_FST</name>
                        <progname>VER2CusOrgToMDB</progname>
                    </job>
                    <sh>
                        <name>load_G_OCRM2C_0701</name>
                        <progname>$workhome/bin/ocrmo/etl/ocrm2mdb/stacusorg.sh</progname>
                        <para>  $etldbname $etluser $etlpassword</para>
                    </sh>
                </serial>           
                <serial>
                    <name>G_OCRM2C_0702</name>
                    <serial>
                        <name>G_OCRM2C_070201</name>
                        <!--反抽RPTORGORGDIMEN表 （并） end-->
                        <job>
                            <name>VER2TeltevanOrgOrganInfoToMDB</name>
                            <progname>VER2TeltevanOrgOrganInfoToMDB</progname>
                        </job>
                        <!--反抽RPTORGORGDIMEN表 （并） begin-->
                    </serial>
                    <serial>
                        <!--反抽客户经理姓名表 begin-->
                        <name>G_OCRM2C_070202</name>
                        <job>
                            <name>VER2OrgRmNameToMDB</name>
                            <progname>VER2OrgRmNameToMDB</progname>
                        </job>
                        <sh>
                            <name>load_G_OCRM2C_07020201</name>
                            <progname>$workhome/bin/ocrmo/etl/ocrm2mdb/mdborgrmname.sh</progname>
                            <para>$etldbname $etluser $etlpassword</para>
                        </sh>
                        <!--反抽客户经理姓名表 end-->
                    </serial>
                    <serial>
                        <!--反抽客户与客户经理关系 begin-->
                        <name>G_OCRM2C_070203</name>
                        <job>
                            <name>VER2OrgCifRmToMDB</name>
                            <progname>VER2OrgCifRmToMDB</progname>
                        </job>
                        <sh>
                            <name>load_G_OCRM2C_07020301</name>
                            <progname>$workhome/bin/ocrmo/etl/ocrm2mdb/mdborgcifrm.sh</progname>
                            <para>$etldbname $etluser $etlpassword</para>
                        </sh>
                        <!--反抽客户与客户经理关系 end-->
                    </serial>
                </serial>
                <serial>
                    <!--反抽产品参数表 begin-->
                    <name>G_OCRM2C_0703</name>
                    <job>
                        <name>VER2TeltevanOrgProductToMDB</name>
                        <progname>VER2TeltevanOrgProductToMDB</progname>
                    </job>
                    <job>
                        <name>VER2TeltevanOrgProductRelToMDB</name>
                        <progname>VER2TeltevanOrgProductRelToMDB</progname>
                    </job>
                    <!--反抽产品参数表 end-->
                </serial>
                <serial>
                    <!--反抽集团客户表 begin-->
                    <name>G_OCRM2C_0704</name>
                    <job>
                        <name>VER2OrgGroupListToMDB</name>
                        <progname>VER2OrgGroupListToMDB</progname>
                    </job>
                    <!--反抽集团客户表 end-->
                </serial>
            </parallel>
            <serial>
                <monititle>每日核心计算</monititle>
                <name>G_OCRM2C_08</name>
                <parallel>
                    <!--生成Src/Cor/Cus/Org层数据-->
                    <name>G_OCRM2C_0801</name>
                    <serial>
                        <!--生成SrcCusOrg-->
                        <name>exec_G_OCRM2C_080101_Src</name>
                        <serial>
                            <name>exec_G_OCRM2C_080101</name>
                            <sh>
                                <name>exec_G_OCRM2C_08010101</name>
                                <progname>$workhome/bin/comm/ExecSql.sh</progname>
                                <para>$etldbname $etluser $etlpassword NULL $workhome/loadtmp $workhome/CORE/org/SrcCusOrg_Export.sql</para>
                            </sh>
                            <sh>
                                <name>exec_G_OCRM2C_0801010101</name>
                                <progname>$workhome/bin/comm/ExecSql.sh</progname>
                                <para>$etldbname $etluser $etlpassword SrcCusOrg $workhome/loadtmp $workhome/CORE/org/SrcCusOrg_Load.sql</para>
                            </sh>
                        </serial>
                        <parallel>
                            <!--生成Src层其他表-->
                            <name>exec_G_OCRM2C_080102</name>
                            <serial>
                                <name>exec_G_OCRM2C_080102_Sav</name>
                                <sh>
                                    <name>exec_G_OCRM2C_08010201</name>
                                    <progname>$workhome/bin/comm/ExecSql.sh</progname>
                                    <para>$etldbname $etluser $etlpassword NULL $workhome/loadtmp $workhome/CORE/org/SrcTeltevanOrgSaving_Export.sql</para>
                                </sh>
                                <sh>
                                    <name>exec_G_OCRM2C_0801020101</name>
                                    <progname>$workhome/bin/comm/ExecSql.sh</progname>
                                    <para>$etldbname $etluser $etlpassword SrcTeltevanOrgSaving $workhome/loadtmp $workhome/CORE/org/SrcTeltevanOrgSaving_Load.sql</para>
                                </sh>
                            </serial>
                            <serial>
                                <name>exec_G_OCRM2C_080102_Loan</name>
                                <sh>
                                    <name>exec_G_OCRM2C_08010202</name>
                                    <progname>$workhome/bin/comm/ExecSql.sh</progname>
                                    <para>$etldbname $etluser $etlpassword NULL $workhome/loadtmp $workhome/CORE/org/SrcTeltevanOrgLoan_Export.sql</para>
                                </sh>
                                <sh>
                                    <name>exec_G_OCRM2C_0801020201</name>
                                    <progname>$workhome/bin/comm/ExecSql.sh</progname>
                                    <para>$etldbname $etluser $etlpassword SrcTeltevanOrgLoan $workhome/loadtmp $workhome/CORE/org/SrcTeltevanOrgLoan_Load.sql</para>
                                </sh>
                            </serial>
                            <serial>
                                <name>exec_G_OCRM2C_080102_LoanCat</name>
                                <sh>
                                    <name>exec_G_OCRM2C_08010203</name>
                                    <progname>$workhome/bin/comm/ExecSql.sh</progname>
                                    <para>$etldbname $etluser $etlpassword NULL $workhome/loadtmp $workhome/CORE/org/SrcTeltevanOrgLoanCat_Export.sql</para>
                                </sh>
                                <sh>
                                    <name>exec_G_OCRM2C_0801020301</name>
                                    <progname>$workhome/bin/comm/ExecSql.sh</progname>
                                    <para>$etldbname $etluser $etlpassword SrcTeltevanOrgLoanCat $workhome/loadtmp $workhome/CORE/org/SrcTeltevanOrgLoanCat_Load.sql</para>
                                </sh>
                            </serial>
                            <serial>
                                <name>exec_G_OCRM2C_080102_Rap</name>
                                <sh>
                                    <name>exec_G_OCRM2C_08010204</name>
                                    <progname>$workhome/bin/comm/ExecSql.sh</progname>
                                    <para>$etldbname $etluser $etlpassword NULL $workhome/loadtmp $workhome/CORE/org/SrcTeltevanOrgBredRap_Export.sql</para>
                                </sh>
                                <sh>
                                    <name>exec_G_OCRM2C_0801020401</name>
                                    <progname>$workhome/bin/comm/ExecSql.sh</progname>
                                    <para>$etldbname $etluser $etlpassword SrcTeltevanOrgBredRap $workhome/loadtmp $workhome/CORE/org/SrcTeltevanOrgBredRap_Load.sql</para>
                                </sh>
                            </serial>
                            <!--生成Src层其他表-->
                        </parallel>
                    </serial>
                    <serial>
                        <name>exec_G_OCRM2C_080104</name>
                        <sh>
                            <name>exec_G_OCRM2C_08010401</name>
                            <progname>$workhome/bin/comm/ExecSql.sh</progname>
                            <para>$etldbname $etluser $etlpassword OrgRmOrgan $workhome/loadtmp $workhome/CORE/org/OrgRmOrgan.sql</para>
                        </sh>
                    </serial>
                </parallel>
                <parallel>
                    <!--生成Cus层其他表-->
                    <name>G_OCRM2C_0802</name>
                    <serial>
                        <name>exec_G_OCRM2C_0802_Sav</name>
                        <sh>
                            <name>exec_G_OCRM2C_080201</name>
                            <progname>$workhome/bin/comm/ExecSql.sh</progname>
                            <para>$etldbname $etluser $etlpassword CorOrgSavingCust $workhome/loadtmp $workhome/CORE/org/CorOrgSavingCust.sql</para>
                        </sh>
                    </serial>
                    <serial>
                        <name>exec_G_OCRM2C_0802_LoanCat</name>
                        <sh>
                            <name>exec_G_OCRM2C_080202</name>
                            <progname>$workhome/bin/comm/ExecSql.sh</progname>
                            <para>$etldbname $etluser $etlpassword CorOrgLoanCatCust $workhome/loadtmp $workhome/CORE/org/CorOrgLoanCatCust.sql</para>
                        </sh>
                    </serial>
                    <serial>
                        <name>exec_G_OCRM2C_0802_Loan</name>
                        <sh>
                            <name>exec_G_OCRM2C_080203</name>
                            <progname>$workhome/bin/comm/ExecSql.sh</progname>
                            <para>$etldbname $etluser $etlpassword CorOrgLoanCust $workhome/loadtmp $workhome/CORE/org/CorOrgLoanCust_FromLoan.sql</para>
                        </sh>
                        <sh>
                            <name>exec_G_OCRM2C_080204</name>
                            <progname>$workhome/bin/comm/ExecSql.sh</progname>
                            <para>$etldbname $etluser $etlpassword CorOrgLoanCust $workhome/loadtmp $workhome/CORE/org/CorOrgLoanCust_FromSav.sql</para>
                        </sh>
                    </serial>
                    <!--生成Cus层其他表-->
                </parallel>
                <parallel>
                    <!--生成Cor层其他表-->
                    <name>G_OCRM2C_0803</name>
                    <serial>
                        <name>exec_G_OCRM2C_0803_SavMgr</name>
                        <sh>
                            <name>exec_G_OCRM2C_080301</name>
                            <progname>$workhome/bin/comm/ExecSql.sh</progname>
                            <para>$etldbname $etluser $etlpassword CorOrgSavingMgr $workhome/loadtmp $workhome/CORE/org/CorOrgSavingMgr.sql</para>
                        </sh>
                    </serial>
                    <serial>
                        <name>exec_G_OCRM2C_0803_SavOrg</name>
                        <sh>
                            <name>exec_G_OCRM2C_080302</name>
                            <progname>$workhome/bin/comm/ExecSql.sh</progname>
                            <para>$etldbname $etluser $etlpassword CorOrgSavingOrg $workhome/loadtmp $workhome/CORE/org/CorOrgSavingOrg.sql</para>
                        </sh>
                    </serial>
                    <serial>
                        <name>exec_G_OCRM2C_0803_LonaMgr</name>
                        <sh>
                            <name>exec_G_OCRM2C_080303</name>
                            <progname>$workhome/bin/comm/ExecSql.sh</progname>
                            <para>$etldbname $etluser $etlpassword CorOrgLoanMgr $workhome/loadtmp $workhome/CORE/org/CorOrgLoanMgr.sql</para>
                        </sh>
                    </serial>
                    <serial>
                        <name>exec_G_OCRM2C_0803_LoanOrg</name>
                        <sh>
                            <name>exec_G_OCRM2C_080304</name>
                            <progname>$workhome/bin/comm/ExecSql.sh</progname>
                            <para>$etldbname $etluser $etlpassword CorOrgLoanOrg $workhome/loadtmp $workhome/CORE/org/CorOrgLoanOrg.sql</para>
                        </sh>
                    </serial>
                    <!--生成Cor层其他表-->
                </parallel>
            </serial>
            <serial>
                <monititle>报表外围数据生成</monititle>
                <name>G_OCRM2C_09</name>
                <maxnum>3</maxnum>
                <parallel>
                    <!--报表外围数据生成-->
                    <name>G_OCRM2C_0901</name>
                    <serial>
                        <name>exec_G_OCRM2C_0901_Sav</name>
                        <sh>
                            <name>exec_G_OCRM2C_090101</name>
                            <progname>$workhome/bin/comm/ExecSql.sh</progname>
                            <para>$etldbname $etluser $etlpassword MdbOrgSavRank $workhome/loadtmp $workhome/CORE/org/MdbOrgSavRank.sql</para>
                        </sh>
                    </serial>
                    <serial>
                        <name>exec_G_OCRM2C_0901_Loan</name>
                        <sh>
                            <name>exec_G_OCRM2C_090102</name>
                            <progname>$workhome/bin/comm/ExecSql.sh</progname>
                            <para>$etldbname $etluser $etlpassword MdbOrgLoanRank $workhome/loadtmp $workhome/CORE/org/MdbOrgLoanRank.sql</para>
                        </sh>
                    </serial>
                    <serial>
                        <name>exec_G_OCRM2C_0901_SavRank</name>
                        <sh>
                            <name>exec_G_OCRM2C_090103</name>
                            <progname>$workhome/bin/comm/ExecSql.sh</progname>
                            <para>$etldbname $etluser $etlpassword MdbOrgSavChangeRank $workhome/loadtmp $workhome/CORE/org/MdbOrgSavChangeRank.sql</para>
                        </sh>
                    </serial>
                    <serial>
                        <name>exec_G_OCRM2C_0901_LoanRank</name>
                        <sh>
                            <name>exec_G_OCRM2C_090104</name>
                            <progname>$workhome/bin/comm/ExecSql.sh</progname>
                            <para>$etldbname $etluser $etlpassword MdbOrgLoanChangeRank $workhome/loadtmp $workhome/CORE/org/MdbOrgLoanChangeRank.sql</para>
                        </sh>
                    </serial>
                    <!--报表外围数据生成-->
                </parallel>
                <serial>
                    <!--报表外围数据生成-->
                    <name>exec_G_OCRM2C_0902</name>
                    <sh>
                        <name>exec_G_OCRM2C_090201</name>
                        <progname>$workhome/bin/comm/ExecSql.sh</progname>
                        <para>$etldbname $etluser $etlpassword MdbOrgRankCustDetail $workhome/loadtmp $workhome/CORE/org/MdbOrgRankCustDetail.sql</para>
                    </sh>
                    <!--报表外围数据生成-->
                </serial>
            </serial>
            <parallel>
                <monititle>其他数据处理</monititle>
                <name>G_OCRM2C_10</name>
                <parallel>
                    <name>G_OCRM2C_1003</name>
                    <serial>
                        <!--各级机构存贷款账户汇总余额 （串） begin-->
                        <name>G_OCRM2C_100301</name>
                        <job>
                            <name>VER1TELTEVANOrgSavingLoanSum</name>
                            <progname>VER1TELTEVANOrgSavingLoanSum</progname>
                        </job>
                        <sh>
                            <name>load_G_OCRM2C_10030101</name>
                            <progname>$workhome/bin/comm/load.sh</progname>
                            <para>$etldbname $etluser $etlpassword $db2loaddatapath/account/account.dat  CCBORGAccountBalanceSum  $loadcfgdir/etlaccountsum.cfg</para>
                        </sh>
                        <!--各级机构存贷款账户汇总余额  （串） end-->
                    </serial>
                    <serial>
                        <!--存款账户的汇总信息 （串） begin-->
                        <name>G_OCRM2C_100302</name>
                        <job>
                            <name>VER1TeltevanOrgSavingSum</name>
                            <progname>VER1TeltevanOrgSavingSum</progname>
                        </job>
                        <!--存款账户的汇总信息  （串） end-->
                    </serial>
                    <serial>
                        <!--贷款账户的汇总信息 （串） begin-->
                        <name>G_OCRM2C_100303</name>
                        <job>
                            <name>VER1TeltevanOrgLoanSum</name>
                            <progname>VER1TeltevanOrgLoanSum</progname>
                        </job>
                        <!--贷款账户的汇总信息  （串） end-->
                    </serial>
                    <serial>
                        <!--统计存款帐号的部分信息 （串） begin-->
                        <name>G_OCRM2C_100305</name>
                        <job>
                            <name>VER1CCBORGSavingYearAVG</name>
                            <progname>VER1CCBORGSavingYearAVG</progname>
                        </job>
                        <!--统计存款帐号的部分信息  （串） end-->
                    </serial>
                    <serial>
                        <!--统计贷款账号的部分信息 （串） begin-->
                        <name>G_OCRM2C_100306</name>
                        <job>
                            <name>VER1CCBORGLoanYearAVG</name>
                            <progname>VER1CCBORGLoanYearAVG</progname>
                        </job>
                        <!--统计贷款账号的部分信息  （串） end-->
                    </serial>
                </parallel>
                <serial>
                    <name>G_OCRM2C_1004</name>
                    <serial>
                        <!--为账户部分增加备忘录信息（贷款）  begin-->
                        <name>G_OCRM2C_100402</name>
                        <job>
                            <name>VER1CCBORGNoteByAcctLoan</name>
                            <progname>VER1CCBORGNoteByAcctLoan</progname>
                        </job>
                        <sh>
                            <name>sh_updatekey_10040201</name>
                            <progname>$workhome/bin/comm/updatekey</progname>
                            <para>CCBORGNoteKy CCBORGNOTE $ocrmdbname $ocrmuser $ocrmpassword</para>
                        </sh>
                        <!--为账户部分增加备忘录信息（贷款）  end-->
                    </serial>
                    <serial>
                        <!--为账户部分增加备忘录信息（汇票）  begin-->
                        <name>G_OCRM2C_100403</name>
                        <job>
                            <name>VER1CCBORGNoteByAcctRap</name>
                            <progname>VER1CCBORGNoteByAcctRap</progname>
                        </job>
                        <sh>
                            <name>sh_updatekey_10040301</name>
                            <progname>$workhome/bin/comm/updatekey</progname>
                            <para>CCBORGNoteKy CCBORGNOTE $ocrmdbname $ocrmuser $ocrmpassword</para>
                        </sh>
                        <!--为账户部分增加备忘录信息（汇票）  end-->
                    </serial>
                    <serial>
                        <!--为账户部分增加备忘录信息（存款）  begin-->
                        <name>G_OCRM2C_100404</name>
                        <job>
                            <name>VER1CCBORGNoteByAcctSaving</name>
                            <progname>VER1CCBORGNoteByAcctSaving</progname>
                        </job>
                        <sh>
                            <name>sh_updatekey_10040401</name>
                            <progname>$workhome/bin/comm/updatekey</progname>
                            <para>CCBORGNoteKy CCBORGNOTE $ocrmdbname $ocrmuser $ocrmpassword</para>
                        </sh>
                        <!--为账户部分增加备忘录信息（存款）  end-->
                    </serial>
                </serial>
                <serial>
                    <!--清空CCBOrgmngsumtmp表 begin-->
                    <name>G_OCRM2C_1006</name>
                    <sh>
                        <name>exec_G_OCRM2C_100601</name>
                        <progname>$workhome/bin/comm/emptytable.sh</progname>
                        <para>$ocrmdbname  $ocrmuser  $ocrmpassword TELTEVANOrgmngsumtmp</para>
                    </sh>
                    <!--清空CCBOrgmngsumtmp表 end-->
                </serial>
            </parallel>
            <serial>
                <monititle>月底备份数据</monititle>
                <name>passmonth</name>
                <datetype>buss</datetype>
                <period>10 1 1 1 * *</period>
                <maxnum>1</maxnum>
                <sh>
                    <name>passmonth_ocrmo</name>
                    <progname>$workhome/bin/comm/passmon.sh</progname>
                    <para>$etldbname $etluser $etlpassword $ctlid</para>
                </sh>
                <parallel>
                    <name>passmonth_task</name>
                    <sh>
                        <name>passmonth_task_0101</name>
                        <progname>$workhome/bin/comm/ExecSql.sh</progname>
                        <para>$etldbname  $etluser  $etlpassword TeltevanOrgProductHis $workhome/loadtmp $workhome/CORE/org/TeltevanOrgProductHis.sql</para>
                    </sh>
                    <sh>
                        <name>passmonth_task_0201</name>
                        <progname>$workhome/bin/comm/ExecSql.sh</progname>
                        <para>$etldbname  $etluser  $etlpassword TeltevanOrgProductRelHis $workhome/loadtmp $workhome/CORE/org/TeltevanOrgProductRelHis.sql</para>
                    </sh>
                    <sh>
                        <name>passmonth_task_0301</name>
                        <progname>$workhome/bin/comm/ExecSql.sh</progname>
                        <para>$etldbname  $etluser  $etlpassword OrgRmOrganHis $workhome/loadtmp $workhome/CORE/org/OrgRmOrganHis.sql</para>
                    </sh>
                    <sh>
                        <name>passmonth_task_0401</name>
                        <progname>$workhome/bin/comm/ExecSql.sh</progname>
                        <para>$etldbname  $etluser  $etlpassword MdbOrgRmNameHis $workhome/loadtmp $workhome/CORE/org/MdbOrgRmNameHis.sql</para>
                    </sh>
                    <sh>
                        <name>passmonth_task_0501</name>
                        <progname>$workhome/bin/comm/ExecSql.sh</progname>
                        <para>$etldbname  $etluser  $etlpassword MdbOrgCifRmHis $workhome/loadtmp $workhome/CORE/org/MdbOrgCifRmHis.sql</para>
                    </sh>
                    <sh>
                        <name>passmonth_task_0701</name>
                        <progname>$workhome/bin/comm/ExecSql.sh</progname>
                        <para>$etldbname  $etluser  $etlpassword SrcCusOrg1st $workhome/loadtmp $workhome/CORE/org/SrcCusOrg1st.sql</para>
                    </sh>
                    <sh>
                        <name>passmonth_task_0801</name>
                        <progname>$workhome/bin/comm/ExecSql.sh</progname>
                        <para>$etldbname  $etluser  $etlpassword SrcCusOrgHis $workhome/loadtmp $workhome/CORE/org/SrcCusOrgHis.sql</para>
                    </sh>
                    <sh>
                        <name>passmonth_task_0901</name>
                        <progname>$workhome/bin/comm/ExecSql.sh</progname>
                        <para>$etldbname  $etluser  $etlpassword SrcTeltevanOrgSaving1st $workhome/loadtmp $workhome/CORE/org/SrcTeltevanOrgSaving1st.sql</para>
                    </sh>
                    <sh>
                        <name>passmonth_task_1001</name>
                        <progname>$workhome/bin/comm/ExecSql.sh</progname>
                        <para>$etldbname  $etluser  $etlpassword SrcTeltevanOrgSavingHis $workhome/loadtmp $workhome/CORE/org/SrcTeltevanOrgSavingHis.sql</para>
                    </sh>
                    <sh>
                        <name>passmonth_task_1101</name>
                        <progname>$workhome/bin/comm/ExecSql.sh</progname>
                        <para>$etldbname  $etluser  $etlpassword SrcTeltevanOrgLoan1st $workhome/loadtmp $workhome/CORE/org/SrcTeltevanOrgLoan1st.sql</para>
                    </sh>
                    <sh>
                        <name>passmonth_task_1201</name>
                        <progname>$workhome/bin/comm/ExecSql.sh</progname>
                        <para>$etldbname  $etluser  $etlpassword SrcTeltevanOrgLoanHis $workhome/loadtmp $workhome/CORE/org/SrcTeltevanOrgLoanHis.sql</para>
                    </sh>
                    <sh>
                        <name>passmonth_task_1301</name>
                        <progname>$workhome/bin/comm/ExecSql.sh</progname>
                        <para>$etldbname  $etluser  $etlpassword SrcTeltevanOrgLoanCat1st $workhome/loadtmp $workhome/CORE/org/SrcTeltevanOrgLoanCat1st.sql</para>
                    </sh>
                    <sh>
                        <name>passmonth_task_1401</name>
                        <progname>$workhome/bin/comm/ExecSql.sh</progname>
                        <para>$etldbname  $etluser  $etlpassword SrcTeltevanOrgLoanCatHis $workhome/loadtmp $workhome/CORE/org/SrcTeltevanOrgLoanCatHis.sql</para>
                    </sh>
                    <sh>
                        <name>passmonth_task_1601</name>
                        <progname>$workhome/bin/comm/ExecSql.sh</progname>
                        <para>$etldbname  $etluser  $etlpassword SrcTeltevanOrgBredRap1st $workhome/loadtmp $workhome/CORE/org/SrcTeltevanOrgBredRap1st.sql</para>
                    </sh>
                    <sh>
                        <name>passmonth_task_1701</name>
                        <progname>$workhome/bin/comm/ExecSql.sh</progname>
                        <para>$etldbname  $etluser  $etlpassword SrcTeltevanOrgBredRapHis $workhome/loadtmp $workhome/CORE/org/SrcTeltevanOrgBredRapHis.sql</para>
                    </sh>
                    <sh>
                        <name>passmonth_task_1801</name>
                        <progname>$workhome/bin/comm/ExecSql.sh</progname>
                        <para>$etldbname  $etluser  $etlpassword CorOrgLoanCatCustHis $workhome/loadtmp $workhome/CORE/org/CorOrgLoanCatCustHis.sql</para>
                    </sh>
                    <sh>
                        <name>passmonth_task_1901</name>
                        <progname>$workhome/bin/comm/ExecSql.sh</progname>
                        <para>$etldbname $etluser $etlpassword CorGroupListHis $workhome/loadtmp $workhome/CORE/org/CorGroupListHis.sql</para>
                    </sh>
                    <sh>
                        <name>passmonth_task_2001</name>
                        <progname>$workhome/bin/comm/ExecSql.sh</progname>
                        <para>$etldbname $etluser $etlpassword RptOrgOrgDimenHis $workhome/loadtmp $workhome/CORE/org/RptOrgOrgDimenHis.sql</para>
                    </sh>
                </parallel>
            </serial>
            <serial>
                <name>ocrmo_success</name>
                <monititle>翻天作业</monititle>
                <sh>
                    <name>ocrmo_updateflag</name>
                    <progname>$workhome/bin/ocrmo/etl/updateflag.sh</progname>
                    <para>$etldbname $etluser $etlpassword $ctlid taskflag  00</para>
                </sh>
                <!--结束作业-->
                <sh>
                    <name>ocrmo_passday</name>
                    <progname>$workhome/bin/comm/passday.sh</progname>
                    <para>$etldbname $etluser $etlpassword $ctlid</para>
                </sh>
            </serial>
        </serial>
        <end>
            <name>ocrm2cend</name>
        </end>
        <!--每日帐户导入流程   end-->
    </serial>


";

                // Add is called directly rather than through Create, so a CIRException for an
                // empty, duplicate or over-long name is not shown in a message box but propagates
                // out of AddTestData to Open. Open clears the list just before this call, so the
                // three names cannot collide with a previous load.
                Add("ecifflow1_main", ecifflow1_main);
                // Unlike the Create overloads, which set IsModulChangeEventActive to true after
                // Add, these sample modules are added without that flag being touched here.
                Add("Sub_Flow1", Sub_Flow1);
                // The list order after this line is main module first, then Sub_Flow1, then
                // Sub_Flow2; sibling order in MTree and the order of GetChildsModul results follow
                // it.
                Add("Sub_Flow2", Sub_Flow2);

            }

            // This lookup runs for every flow, not only the sample one. For any other flow name,
            // Open has just cleared the list and nothing was added, so GetByName returns null and
            // StartModul is set to null; for the sample flow it returns the main module added
            // first above.
            var modul = GetByName("ecifflow1_main");
            // Unlike Create, this assignment does not switch Parent.IsFlowChangeEventActive off
            // around it, so the flag keeps whatever value it already has while StartModul changes.
            Parent.StartModul = modul;
        }
        /// <summary>
        /// 获取一个新的作业名
        /// </summary>
        /// <returns>一个新的作业名</returns>
        public string GetNewName()
        {
            // The search starts at the current count rather than at zero. Example: with SubModul1
            // and SubModul2 listed, index starts at 2; SubModul2 is taken, so the loop moves to 3
            // and returns SubModul3, whereas GenNewModulName returns SubModul0 for the same list.
            int index = mList.Count;
            // Names have the form SubModul followed by the decimal index, with no padding, so
            // SubModul10 sorts before SubModul2 as text but both are distinct names here.
            string name = string.Format("SubModul{0}", index);
            while (true)
            {
                // FindIndex returns -1 when no module has this exact, case-sensitive name, and
                // that ends the loop. Each pass scans the whole list; the loop must end because a
                // list of Count modules can hold at most Count distinct names.
                if (mList.FindIndex((c) => { return c.ModulName.Equals(name); }) == -1)
                {
                    break;
                }
                // A taken name moves the candidate up by one; lower free numbers below the
                // starting count are never tried.
                index++;
                name = string.Format("SubModul{0}", index);
            }


            return name;
        }
        /// <summary>
        /// 模块数量发生改变
        /// </summary>
        public event EventHandler ModulCountChanged;
        /// <summary>
        /// Raises ModulCountChanged with an EventModulCountChangedArgs carrying the module and the
        /// change type, which in this class is Add or Delete. Add calls it after appending and
        /// Delete after removing, so a handler that reads List already sees the new count.
        /// </summary>
        private void OnModulCountChanged(EModulChangeType type, CData_Modul modul)
        {
            // A fresh argument object is made for each raise, so a handler that keeps it does not
            // see it overwritten by a later change.
            EventModulCountChangedArgs arg = new EventModulCountChangedArgs();
            arg.ChangeModul = modul;
            arg.ModulChangeType = type;
            // The null check prevents a NullReferenceException when no handler is attached.
            // Because the event is declared as EventHandler, handlers receive the argument typed
            // as EventArgs and must cast it to EventModulCountChangedArgs to read ChangeModul and
            // ModulChangeType.
            if (ModulCountChanged != null)
            {
                // Handlers run synchronously on the caller's thread, inside Add or Delete, before
                // those methods return.
                ModulCountChanged(this, arg);
            }
        }
        #region 对外接口
        /// <summary>
        /// 操作状态
        /// </summary>
        public EOptionState OptionState
        {
            // Only the constructor and Open in this class assign the state; it has no public
            // setter.
            get { return mOptionState; }
        }
        /// <summary>
        /// 所属的dag模块
        /// </summary>
        public CData_Flow Parent
        {
            // Can be null when the constructor received null. AppName and FlowName guard against
            // that, but AddTestData, Create, GetRootModul, GetChildsModul and GenNewModulXMLInfo
            // dereference the parent directly.
            get { return mParent; }
        }

        /// <summary>
        /// 流程列表
        /// </summary>
        public List<CData_Modul> List
        {
            // Returns the internal list itself, not a copy, so a caller that adds or removes
            // through it skips Add's name checks and raises no ModulCountChanged.
            get { return mList; }
        }
        /// <summary>
        /// 模块树
        /// </summary>
        private CTreeList<CData_Modul> mTree = new CTreeList<CData_Modul>();
        /// <summary>
        /// 作业树
        /// </summary>
        public CTreeList<CData_Modul> MTree
        {
            get 
            {
                // Every read clears and rebuilds the same CTreeList instance, so a tree obtained
                // by an earlier read is changed by the next one, and reading the property inside a
                // loop repeats the full rebuild each time.
                mTree.Clear();
                // The root is added with no parent and null data; AddModulToTree then hangs under
                // it the modules whose LastModul equals the root's Data, which are the modules
                // with no previous module.
                CTreeListNode<CData_Modul> rootnode = mTree.Add(null, null);
                AddModulToTree(rootnode);
                // The returned object is the field mTree, not a snapshot, so callers share it with
                // every other reader of MTree.
                return mTree;
            }
        }

        /// <summary>
        /// Depth-first build: for the given node, every module whose LastModul is that node's Data
        /// is added as its child and expanded the same way. Each call scans the whole list, so a
        /// full build costs about one list scan per tree node. The LastModul links must contain no
        /// cycle, otherwise the recursion never runs out of children and overflows the stack. A
        /// module whose LastModul points to a module outside this list is never reached from the
        /// root.
        /// </summary>
        public void AddModulToTree(CTreeListNode<CData_Modul> node)
        {
            // A null node adds nothing and stops this branch.
            if (node == null)
            {
                return;
            }
            for (int i = 0; i < mList.Count; i++)
            {
                // Uses == on CData_Modul references, so a child is matched to its parent by object
                // identity, not by name, unless CData_Modul overloads ==.
                if (mList[i].LastModul == node.Data)
                {
                    // Siblings are added in list order, so modules added earlier appear first
                    // among their parent's children.
                    CTreeListNode<CData_Modul> newnode=mTree.Add(node, mList[i]);
                    AddModulToTree(newnode); 
                }
            }
        }
        /// <summary>
        /// 作用域名
        /// </summary>
        public string AppName
        {
            get
            {
                // Null without a parent; GenNewModulXMLInfo passes this to string.Format, which
                // writes a null argument as empty text.
                if (mParent == null)
                {
                    return null;
                }
                return mParent.AppName;
            }
        }
        /// <summary>
        /// 流程名
        /// </summary>
        public string FlowName
        {
            get
            {
                // Same null guard as AppName; with a parent it returns the flow's name, the value
                // AddTestData compares against the sample flow name.
                if (mParent == null)
                {
                    return null;
                }
                return mParent.FlowName;
            }
        }
        /// <summary>
        /// 模块是否属于本容器
        /// </summary>
        /// <param name="modul">模块</param>
        /// <returns>true表示mList中含有modul，反之false</returns>
        public bool IsThisFlow(CData_Modul modul)
        {
            // Matches by reference with ==, not by name, so a different object with the same
            // ModulName does not count as belonging here. A null argument returns false unless the
            // list holds a null entry; GetRootModul relies on that when StartModul is null.
            return mList.Exists((c) => { return c == modul; });
        }
        /// <summary>
        /// 获取模块
        /// </summary>
        /// <param name="name">模块名</param>
        /// <returns>modul</returns>
        public CData_Modul GetByName(string name)
        {
            // Returns the first module whose ModulName equals name exactly and case-sensitively,
            // or null when none does or name is null. Add refuses a name this method already
            // finds, so among modules added through Add at most one can match.
            return mList.Find((c) => { return c.ModulName.Equals(name); });
        }
        /// <summary>
        /// 删除模块
        /// </summary>
        /// <param name="modul">模块</param>
        public void Delete(CData_Modul modul)
        {
            // Remove returns false for a module not in this list; that result is ignored, so the
            // Delete event is raised and the module's Parent is cleared either way.
            mList.Remove(modul);
            // The event fires before Parent is cleared, so handlers still see the module linked to
            // this container. The flow's StartModul is not changed here, so after deleting the
            // start module GetRootModul returns null for it.
            OnModulCountChanged(EModulChangeType.Delete, modul);
            // A null argument passes Remove and the event, then throws NullReferenceException at
            // this assignment.
            modul.Parent = null;
        }
        /// <summary>
        /// 新建模块
        /// </summary>
        /// <returns>新建模块</returns>
        public CData_Modul Create()
        {
            // Takes the lowest free SubModulN counted from zero, so Add's duplicate check cannot
            // fire for it, and SubModul plus at most ten digits of an int is 18 characters, under
            // Add's limit of 30.
            string modulname = GenNewModulName();
            // The skeleton reads AppName, FlowName and Parent.MFlowType, so Parent must be set
            // before this call or it throws outside the try block below.
            string xmlstring = GenNewModulXMLInfo(modulname); 
            CData_Modul modul = null;
            try
            {
                // Only CIRException is caught; any other exception, including one from the
                // CData_Modul constructor, propagates to the caller.
                modul = Add(modulname, xmlstring);
            }
            catch (CIRException e)
            {
                // The user sees the exception text in a message box, and because modul was never
                // assigned the method returns null; callers must check for null.
                CIRMessageBox.ShowError(e.Message);
                return modul;
            }
            // Count is 1 only when the module just added is the sole entry, that is, the list was
            // empty before. Example: an empty flow gets SubModul0 and it becomes StartModul; a
            // second Create leaves StartModul unchanged.
            if (mList.Count == 1)
            {
                // IsFlowChangeEventActive is false only around the StartModul assignment and is
                // set to true afterwards, whatever value it held before this call.
                Parent.IsFlowChangeEventActive=false;
                Parent.StartModul = modul;
                Parent.IsFlowChangeEventActive = true;
            }
            // Switched on last, after the module is listed and any StartModul assignment is done.
            modul.IsModulChangeEventActive = true;
            return modul;
        }
        /// <summary>
        /// 新建作业
        /// </summary>
        /// <param name="modulname">作业名</param>
        /// <returns>新建作业</returns>
        public CData_Modul Create(string modulname)
        {
            // An existing name returns null at once, without the message box that Add's own
            // duplicate check would produce through the catch below. Example: calling Create("A")
            // twice returns the module, then null, and the second call shows no error.
            if (GetByName(modulname) != null)
            {
                return null;
            }
            // The caller's name is used as given, so an empty name or one longer than 30 still
            // fails in Add and is shown as an error.
            string xmlstring = GenNewModulXMLInfo(modulname); 
            CData_Modul modul = null;
            try
            {
                modul = Add(modulname, xmlstring);
            }
            catch (CIRException e)
            {
                CIRMessageBox.ShowError(e.Message);
                return modul;
            }

            // Same first-module rule as Create(): the new module becomes StartModul only when it
            // is now the only one in the list, with the flow's change flag switched off around the
            // assignment.
            if (mList.Count == 1)
            {
                Parent.IsFlowChangeEventActive = false;
                Parent.StartModul = modul;
                Parent.IsFlowChangeEventActive = true;
            }
            modul.IsModulChangeEventActive = true;
            return modul;
        }

        /// <summary>
        /// Creates a module from caller-supplied XML instead of the generated skeleton. Unlike the
        /// other overloads it never changes Parent.StartModul, even for the first module, and it
        /// does not pre-check the name, so a duplicate reaches Add and is reported in a message box
        /// before null is returned.
        /// </summary>
        public CData_Modul Create(string name,string xmlinfo)
        {
            CData_Modul modul = null;
            try
            {
                modul = Add(name, xmlinfo);
            }
            catch (CIRException e)
            {
                // Failure handling matches the other overloads: message box, then null.
                CIRMessageBox.ShowError(e.Message);
                return modul;
            }
            // Add returns a new module or throws, so after a normal return modul is set; the flag
            // is only touched for a real module.
            if (modul!=null)
            {
                modul.IsModulChangeEventActive = true;
            }
            return modul;
        }
        /// <summary>
        /// Returns the parent's StartModul only when that object belongs to this container by
        /// reference; a null StartModul, or one deleted from or never added to this list, gives
        /// null. Parent itself must not be null.
        /// </summary>
        public CData_Modul GetRootModul()
        {
            //如果在流程内，返回被开始作业
            if (IsThisFlow(Parent.StartModul))
            {
                return Parent.StartModul;
            }
            return null;
        }
        /// <summary>
        /// 下级作业
        /// </summary>
        /// <param name="modul">模块</param>
        /// <returns>下级作业</returns>
        public List<CData_Modul> GetChildsModul(CData_Modul modul)
        {
            // When the start module is not in this container the result is null, not an empty
            // list, so callers must handle both null and an empty result. This check does not look
            // at the modul argument.
            if (!IsThisFlow(Parent.StartModul))
            {
                return null;
            }

            // FindAll returns a new list of the modules whose LastModul is modul, in list order;
            // passing null returns the modules with no previous module, the set placed directly
            // under a root with null data.
            return mList.FindAll((c) => { return c.LastModul == modul; });

        }
        /// <summary>
        /// 打开
        /// </summary>
        /// <returns></returns>
        public List<CData_Modul> Open()
        {
            // Only a container still in the ostClose state is rebuilt. Every later call returns the
            // existing list unchanged, so the sample data is loaded at most once per state reset.
            if (mOptionState == EOptionState.ostClose)
            {
                // Clearing first matters because Add rejects duplicate names: loading the sample
                // modules into a list that still held them would throw on the first name.
                mList.Clear();
                AddTestData();
                // The state is switched after loading. If AddTestData throws, the state stays
                // ostClose and the next Open call retries.
                mOptionState = EOptionState.ostOpen;
            }
            // The same list object the List property returns, whether or not it was just rebuilt.
            return mList;
        }
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="parent">所属的流程</param>
        public CDataContainer_Modul(CData_Flow parent)
        {
            // parent is stored without a null check; everything that reads Parent directly then
            // depends on it being set.
            mParent = parent;
            // The list starts empty; modules arrive only through Add or, from outside, through the
            // exposed List.
            mList = new List<CData_Modul>();
            // The constructor starts in ostOpen, so Open never reloads sample data unless
            // something else sets the state back to ostClose.
            mOptionState = EOptionState.ostOpen;
        }
        /// <summary>
        /// 释放函数
        /// </summary>
        public void Dispose()
        {

        }
        #endregion

        #region 私有函数
        /// <summary>
        /// 添加作业
        /// </summary>
        /// <param name="modulname">作业名</param>
        /// <param name="xmlstring">模块具体内容</param>
        /// <returns>新添加的作业</returns>
        private CData_Modul Add(string modulname, string xmlstring)
        {
            // Checks run in a fixed order, empty name, then duplicate, then length, so a name that
            // is both taken and longer than 30 is reported as a duplicate. Each failure throws
            // CIRException with its own EExcptionType, which the Create overloads catch and show.
            if (PubBase.base_StrLen(modulname) <= 0)
            {
                throw new CIRException("模块名称不能为空", EExcptionType.etyDataIsNull);
            }
            // Duplicates are found through GetByName, so the comparison is exact and
            // case-sensitive: SubModul0 and submodul0 can both exist.
            if (GetByName(modulname) != null)
            {
                throw new CIRException("模块名称" + modulname + "重复", EExcptionType.etyDataReDefine);
            }
            // The limit is whatever GetLength returns for the name: a result of exactly 30 passes
            // and 31 fails.
            if (modulname.GetLength() > 30)
            {
                throw new CIRException("模块名称长度不能大于30字节", EExcptionType.etyFlowInfoErr);
            }
            // The container is passed to the new module's constructor, which runs before the
            // module is listed, so an exception there leaves the list unchanged and raises no
            // event.
            CData_Modul modul = new CData_Modul(this, modulname, xmlstring);
            mList.Add(modul);
            // Raised after the list has grown, so a handler that reads Count or calls GetByName
            // sees the new module.
            OnModulCountChanged(EModulChangeType.Add, modul);
            return modul;
        }
        /// <summary>
        ///   生成一个新的模块的具体XML信息。
        /// </summary>
        /// <param name="modulname"></param>
        /// <returns></returns>
        private string GenNewModulXMLInfo(string modulname)
        {
            // Placeholders are positional: {0} is AppName, {1} a whole line naming the flow type
            // and FlowName, {2} the module name. Example: for SubModul0 the root is named
            // SubModul0_rootnode with SubModul0_beginjob and SubModul0_endjob. Because this is a
            // string.Format template, any literal brace added to it must be written doubled or
            // Format throws FormatException.
            string xmlstring = string.Format(
@"<!--************************************************************* 
  BRABELIX技术平台模块文件 
     工程名称：{0}
{1}     模块名称: {2}
                                                             
*****************************************************************-->
<serial>
  <name>{2}_rootnode</name>
  <begin>
     <name>{2}_beginjob</name>
     <jobdesc>begin</jobdesc>
  </begin>
  <!--  用户模块代码自定义区开始 -->
  
  
  
  
  <!--  用户模块代码自定义区结束 -->
  <end>
     <name>{2}_endjob</name>
     <jobdesc>end</jobdesc>
  </end>
</serial>
", AppName, string.Format("     {0}名称: {1}\r\n", Parent.MFlowType.GetDescription(), FlowName), modulname);
            // The {1} line ends in an explicit \r\n, while the verbatim lines take the line
            // endings stored in this source file; the text goes to Add unchanged.
            return xmlstring;
        }
        /// <summary>
        /// 获得一组各不相同的作业名
        /// </summary>
        /// <returns>作业名</returns>
        private string GenNewModulName()
        {
            // Searches for the lowest free SubModulN starting at zero, so gaps are reused.
            // Example: with SubModul0 and SubModul2 listed, t=0 is taken, t=1 is free, and
            // SubModul1 is returned.
            string modulname = "";
            int t = 0;
            int i;
            while (true)
            {
                // i is a found flag reset for every candidate: 1 means some module already has
                // this name.
                i = 0;
                modulname = string.Format("SubModul{0}", t);
                // Each candidate scans the whole list with string ==, so the search costs up to
                // Count+1 candidates times Count comparisons, and it ends because at most Count
                // names can be taken.
                for (int j = 0; j < mList.Count; j++)
                {
                    if (modulname == mList[j].ModulName)
                    {
                        i = 1;
                        break;
                    }
                }
                // No match for this candidate, so it is free and the loop stops with it.
                if (i == 0)
                {
                    break;
                }
                t++;
            }
            return modulname;
        }

        #endregion
    }
}
