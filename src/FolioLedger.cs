/*
 * Builds a folio ledger for one group, either as a Crystal report description or as a flat table
 * with inserted header, closing and summary rows. Both entry points first store the database name,
 * group, date range and folio in fields, because GetReportObject and GetReportData read them
 * instead of taking parameters. GetReportData opens a DataLib through CreateDataConfig, asks the
 * folio ledger bridge to process the parameters and closes the connection before returning.
 * GetReportDataTable then walks the first returned table, grouping consecutive rows by folio
 * number and fund.
 */
using System;
using System.Data;
using System.Configuration;
using Bralerio.Shared.Report;
using Bralerio.Shared.Report.Crystal;
using Bralerio.Shared.Report.Crystal.VMGold;
using Bralerio.Shared.VMGold.MF;
using Bralerio.AppServices.IBridge.VMGold.MF;
using Bralerio.AppServices.BridgeFactory.VMGold.MF;

namespace Bralerio.Web.UI.MF
{
	internal class FolioLedger
	{

		#region private variable

		private IReport report;
		private Bralerio.Shared.Report.Crystal.VMGold.ReportEngine reportEngine ;
		private string appDBName;
		private string groupID;
		private string tranFromDate="";
		private string tranToDate="";
		private int folio=0;
		private DataTable reportTable=null;

		#endregion

		#region Constractor

		internal FolioLedger()
		{

		}


		#endregion
		#region constants
		internal static string DBName
		{
			get
			{
				return "DBName";
			}
		}

		#endregion

		#region Internal Methods
		/// <summary>
		/// Stores the inputs in fields and returns the report definition, or null when the bridge
		/// returns no data members.
		/// </summary>
		internal IReport GetReport(string appDBName,string groupID,string fromDate,string toDate,int folio, bool calculateXIRR)
		{

			try
			{
				this.appDBName = appDBName;
				this.groupID=groupID;
				this.tranFromDate=fromDate;
				this.tranToDate=toDate;
				this.folio = folio;
				
				return this.GetReportObject(calculateXIRR);
			}
			catch(SystemException err)
			{
				throw err;
			}
		}
		#endregion
		#region Private Methods
		
		/// <summary>
		/// Creates the Crystal engine and renders the report with XIRR requested, returning null
		/// when there is no data.
		/// </summary>
		private CrystalDecisions.CrystalReports.Engine.ReportDocument ProcessReportData()
		{
			CrystalDecisions.CrystalReports.Engine.ReportDocument rpt=null;		

			try
			{
				reportEngine = new Bralerio.Shared.Report.Crystal.VMGold.ReportEngine();
				report = this.GetReportObject(true);

				if(report == null)
					return null;

				rpt = reportEngine.GenerateReport(report);

			}
			catch(SystemException err)
			{
				throw err;
			}


			return rpt;
		}



		private IReportSource GetReportSource()
		{
			IReportSource reportSource=null;
			try
			{
				
				//Report	
				reportSource = new ReportSource();
				reportSource.SourceType = ReportSourceType.CrystalReport;
				// The setting is joined directly to the file name, so it must end with a path
				// separator.
				reportSource.ReportName = ConfigurationSettings.AppSettings["ReportFilePath"]+ @"FolioLedger.rpt";

				

			}
			catch(SystemException err)
			{
				throw err;
			}

			return reportSource;
		}
		
		
		private DataMembers GetReportData(bool calculateXIRR)
		{
			DataView tempFolio = null;			
			CreateDataConfig dataConfig=null;
			IReportProcess  mfReportClientsDashBoardBridge = null;
			MFREClientBridgeFactory mfReportClientsDashBoardBridgeFactory =null;
			ProcessParameters processGuiParemeters = null;
			DataMembers members = null;
			CommonFunctions commonFunctions =null;
			DataTable tblTemp=null;
			
			try
			{
				#region Initialize
				// The group ID is passed as a one-row table view with a single LookUpID column.
				tblTemp = new DataTable();
				tblTemp.Columns.Add("LookUpID",typeof(string));
				tblTemp.Rows.Add(new object[]{groupID});
				
				processGuiParemeters = new ProcessParameters();
				
				dataConfig = new CreateDataConfig();
				mfReportClientsDashBoardBridgeFactory = new MFREClientBridgeFactory(dataConfig.GetDataConfigObject());
				mfReportClientsDashBoardBridge = mfReportClientsDashBoardBridgeFactory.GetMFREClientBridge(REClient.FolioLedger
					);

				commonFunctions = new CommonFunctions();
				#endregion

				#region Process Report Data
				// A non-zero folio narrows the ledger to that folio through a one-row FoliID view;
				// with folio 0, TempFolio stays null.
				if(folio != 0)
				{
					DataTable temp = new DataTable();
					temp.Columns.Add("FoliID",typeof(int));
					temp.Rows.Add(new object[]{folio});	
					tempFolio = new DataView(temp);				
				}
				
				processGuiParemeters.Add(new ProcessParameter("AppDBName",appDBName));
				processGuiParemeters.Add(new ProcessParameter("TempFolio",tempFolio));
				processGuiParemeters.Add(new ProcessParameter("callByMail",true));
				processGuiParemeters.Add(new ProcessParameter("TempGroup",tblTemp.DefaultView));
				// The transaction period check is on only for a whole-group ledger (folio 0) and
				// off for a single folio.
				if(folio == 0)
				processGuiParemeters.Add(new ProcessParameter("tranPeriodCheck",true));
				if(folio != 0)
				processGuiParemeters.Add(new ProcessParameter("tranPeriodCheck",false));

				processGuiParemeters.Add(new ProcessParameter("StartDate",tranFromDate));
				processGuiParemeters.Add(new ProcessParameter("EndDate",tranToDate));
				processGuiParemeters.Add(new ProcessParameter("CalculateXIRR",calculateXIRR));
				processGuiParemeters.Add(new ProcessParameter("ShowPartialFolioNo",commonFunctions.ShowPartialFolioNo()));

				members = mfReportClientsDashBoardBridge.ProcessData(processGuiParemeters);
				
				#endregion


				return members;
			}
			catch(SystemException err)
			{
				throw err;
			}
			finally
			{
				// Runs on success and on exception, so the connection opened by
				// GetDataConfigObject is closed before the data members are used.
				if(dataConfig != null)
				{
					dataConfig.DisposeDataConfigObject();
					dataConfig=null;
				}
				
				mfReportClientsDashBoardBridge = null;
				mfReportClientsDashBoardBridgeFactory = null;
                commonFunctions = null;
				
			}
			
		}


		/// <summary>
		/// Builds a new report object on each call and also stores it in the report field; the data
		/// is fetched last, after all definitions are set.
		/// </summary>
		private IReport GetReportObject(bool calculateXIRR)
		{
			string dateText = "";
		
			try
			{

				#region ReportObject
				report = new Report();
				report.ReportTitle = "Folio Ledger Report";
				report.ReportSubTitle = "Group Wise";       
				report.ReportName = "FolioLedger";
				report.PageFormat = ReportPageFormat.A4;
                
				//Set Report Source
				report.ReportSource = GetReportSource();

				//Set Report Setting
				ReportSettings reportSetting = new ReportSettings();           

				//Letter Head
				report.LetterHead = null;
				dateText = "From " +  tranFromDate + " To " + tranToDate;
				
				//Report FieldDefinition

				report.ReportFieldDefinitions = new FieldDefinitions();

				// Of the four page-break formulas, only NoPageBreaks is set to true.
				// ShowReportSubTitle gets an empty value, and Date gets the From ... To ... text
				// built from the stored date strings unchanged.
				FieldDefinition pageBreakFolio = new FieldDefinition(ReportObjectType.Formula, "MainReport", 
					ReportFieldType.NONE, "?PageBreakFolio", false);
				report.ReportFieldDefinitions.Add(pageBreakFolio);

				FieldDefinition pageBreakInvestor = new FieldDefinition(ReportObjectType.Formula, "MainReport", 
					ReportFieldType.NONE, "?PageBreakInvestor", false);
				report.ReportFieldDefinitions.Add(pageBreakInvestor);

				FieldDefinition pageBreakGroup = new FieldDefinition(ReportObjectType.Formula, "MainReport", 
					ReportFieldType.NONE, "?PageBreakGroup", false);
				report.ReportFieldDefinitions.Add(pageBreakGroup);

				FieldDefinition noPageBreaks = new FieldDefinition(ReportObjectType.Formula, "MainReport", 
					ReportFieldType.NONE, "?NoPageBreaks", true);
				report.ReportFieldDefinitions.Add(noPageBreaks);

				FieldDefinition showReportSubTitle = new FieldDefinition(ReportObjectType.Formula, "MainReport", 
					ReportFieldType.NONE, "?ShowReportSubTitle", "");
				report.ReportFieldDefinitions.Add(showReportSubTitle);
				FieldDefinition date = new FieldDefinition(ReportObjectType.Formula, "MainReport", 
					ReportFieldType.NONE, "?Date", dateText);
				report.ReportFieldDefinitions.Add(date);

				//Report Data
				DataMembers members = this.GetReportData(calculateXIRR);

				// An empty member list makes the whole method return null, so callers must treat
				// null as no data.
				if(members.Count > 0)
					report.DataSource = members;
				else
					return null;

				#endregion
				return report;

			}
			catch(SystemException err)
			{
				throw err;
			}
		}

		#endregion

		#region Public Methods
		/// <summary>
		/// Rows are processed in the order returned, so the rows of one folio and fund must be
		/// consecutive; a group that reappears later gets a second set of header, closing and
		/// summary rows.
		/// </summary>
		public DataTable GetReportDataTable(string appDBName,string groupID,string fromDate,string toDate
			,int Folio, bool calculateXIRR)
		{
			this.appDBName = appDBName;
			this.groupID=groupID;
			this.tranFromDate=fromDate;
			this.tranToDate=toDate;
			this.folio = Folio; 
			
			DataMembers members=GetReportData(calculateXIRR);
			
			// Only the first table of the first data member is used; it is changed in place and
			// also kept in reportTable.
			if(members!=null && members.Count>0)
				reportTable=members.Item(0).DataSource.Tables[0];
			else
				return null;		
			// Sequence records each row's position at the time it is handled, while Folio is
			// filled only on inserted header rows.
			reportTable.Columns.Add("Sequence",typeof(System.Int32));
			reportTable.Columns.Add("Folio",typeof(System.String));
			int k=0;
			string fundcheck="";
			string Foliocheck="";
			string currFund="";
			string currfolio="";
			DataRow row=null;
			int fndcheck=0;
			decimal currentValue=0;decimal absReturn=0;
			decimal closingUnits=0;decimal xirrtemp=0;decimal Dividends=0;
			decimal priceTotal=0;decimal investments=0;decimal withdrawals=0;
			decimal DividendsTemp=0;
			#region Summary...
			// The row count is read on every pass because rows are inserted while the table is
			// walked. Example with rows A1, A2, B1: an F header goes in before A1, and A1 and A2
			// are summed. At B1, C, S and E rows are inserted plus an F header before B1. At the
			// last row, C and S are added, giving F, A1, A2, C, S, E, F, B1, C, S.
			while(k<=reportTable.Rows.Count-1)
			{

				// fndcheck is 1 only on the first pass, so no closing rows are written before the
				// first group.
				fndcheck++;
				currfolio =Convert.ToString(reportTable.Rows[k]["FoliNumb"]);
				currFund=Convert.ToString(reportTable.Rows[k]["FundID"]);
				// On its first visit, the first row of a group fails this test and gets a header
				// inserted before it. On the next pass it is visited again, matches, and is
				// summed.
				if(currfolio==Foliocheck && currFund==fundcheck)
				{
					fndcheck++;
					reportTable.Rows[k]["Sequence"]=k;
					priceTotal=priceTotal+(reportTable.Rows[k]["TradPric"]==System.DBNull.Value?0:Convert.ToDecimal(reportTable.Rows[k]["TradPric"]));

					// Closing units are overwritten, not summed, so they hold the absolute units
					// of the group's last row.
					closingUnits =Math.Abs( reportTable.Rows[k]["cbunits"]==System.DBNull.Value?0:Convert.ToDecimal(reportTable.Rows[k]["cbunits"]));
					investments+=reportTable.Rows[k]["CreditAmount"]==System.DBNull.Value?0:Convert.ToDecimal(reportTable.Rows[k]["CreditAmount"]);

					withdrawals +=reportTable.Rows[k]["DebitAmount"]==System.DBNull.Value?0:Convert.ToDecimal(reportTable.Rows[k]["DebitAmount"]);

					// currentValue is overwritten, not summed, so it holds the last row's closing units
					// times NAV.
					currentValue =  ((reportTable.Rows[k]["cbunits"]==System.DBNull.Value?0:Convert.ToDecimal(reportTable.Rows[k]["cbunits"])) * (reportTable.Rows[k]["NAV"]==System.DBNull.Value?0:Convert.ToDecimal(reportTable.Rows[k]["NAV"])));

					if(Convert.ToString(reportTable.Rows[k]["TranTypeDesc"]) =="Dividend Reinvestment")
						DividendsTemp+=(reportTable.Rows[k]["CreditAmount"]==System.DBNull.Value?0:Convert.ToDecimal(reportTable.Rows[k]["CreditAmount"]));
					// Guards against dividing by zero or a negative net investment; absReturn then
					// keeps its previous value.
					if ((investments-DividendsTemp)>0)
					{
						// Absolute return percent. Example: currentValue 1200, withdrawals 0,
						// investments 1000, no dividends gives (1200 + 0 - 1000) * 100 / 1000 =
						// 20.
						absReturn = ((currentValue + System.Math.Abs(withdrawals - DividendsTemp) - (System.Math.Abs(investments) - DividendsTemp)) * 100) / (investments - DividendsTemp);
					}
					reportTable.Rows[k]["DebitUnits"]=(reportTable.Rows[k]["DebitUnits"]==System.DBNull.Value?0:Math.Abs(Convert.ToDecimal(reportTable.Rows[k]["DebitUnits"])));
					reportTable.Rows[k]["CreditUnits"]=(reportTable.Rows[k]["CreditUnits"]==System.DBNull.Value?0:Math.Abs(Convert.ToDecimal(reportTable.Rows[k]["CreditUnits"])));

					// A null XIRR keeps the value from an earlier row of the group.
					if(!(reportTable.Rows[k]["XIRR"]==System.DBNull.Value))
						xirrtemp=Convert.ToDecimal(reportTable.Rows[k]["XIRR"]);
					
					// On the last row the closing and summary rows are added after it and the
					// method returns at once.
					if (k == reportTable.Rows.Count-1)
					{
						k++;
						row=reportTable.NewRow();
						row["AMCShorName"]="C";
						row["Sequence"]=k;
						row["TranTypeDesc"]="Closing Balance";
						row["trandate"]=DateTime.Now;
						row["TradPric"]=reportTable.Rows[k-1]["Nav"];
						row["cbunits"]=closingUnits;
						row["FoliNumb"]=Convert.ToString(reportTable.Rows[k-1]["FoliNumb"]);
						reportTable.Rows.InsertAt(row,k);
						priceTotal=0;
						closingUnits=0;
						k++;
						row=reportTable.NewRow(); 
						row["AMCShorName"]="S";
						row["Sequence"]=k;
						
						row["FoliNumb"]=Convert.ToString(reportTable.Rows[k-1]["FoliNumb"]);
						row["trandate"]=Convert.ToDateTime(reportTable.Rows[k-2]["trandate"]);
						row["TranTypeDesc"]= MakeSummaryString(investments,DividendsTemp,withdrawals,currentValue,absReturn,xirrtemp);
						reportTable.Rows.InsertAt(row,k);
						priceTotal=0;
						closingUnits=0;
						currentValue=0;
						absReturn=0;
						investments=0;
						withdrawals=0;
						DividendsTemp=0;
						xirrtemp=0;
						k++;
						return reportTable;

					}
					
				}
				else
				{
					// Closes the previous group with a C row carrying the previous row's NAV and
					// units, an S summary row dated like that group's last transaction, and an E
					// separator. After these, k points at the current row again.
					if(fndcheck>1)
					{
						row=reportTable.NewRow();
						row["AMCShorName"]="C";
						row["Sequence"]=k;
						row["TranTypeDesc"]="Closing Balance";
						row["trandate"]=DateTime.Now;
						row["TradPric"]=reportTable.Rows[k-1]["Nav"];
						row["cbunits"]=closingUnits;
						row["FoliNumb"]=Convert.ToString(reportTable.Rows[k-1]["FoliNumb"]);
						reportTable.Rows.InsertAt(row,k);
						priceTotal=0;
						closingUnits=0;
						k++;
						row=reportTable.NewRow(); 
						row["AMCShorName"]="S";
						row["Sequence"]=k;
						row["FoliNumb"]=Convert.ToString(reportTable.Rows[k-1]["FoliNumb"]);
						row["trandate"]=Convert.ToDateTime(reportTable.Rows[k-2]["trandate"]);
						row["TranTypeDesc"]= MakeSummaryString(investments,DividendsTemp,withdrawals,currentValue,absReturn,xirrtemp);
						reportTable.Rows.InsertAt(row,k);
						priceTotal=0;
						closingUnits=0;
						currentValue=0;
						absReturn=0;
						investments=0;
						withdrawals=0;
						DividendsTemp=0;
						xirrtemp=0;
						k++;
						row=reportTable.NewRow(); 
						row["Sequence"]=k;
						row["AMCShorName"]="E";
						reportTable.Rows.InsertAt(row,k);
						k++;
						
					
					}
					// The header row copies folio, date and member index from the current row,
					// shows the fund name in TranTypeDesc and puts the short name in FundName.
					row=reportTable.NewRow();
					row["AMCShorName"]="F";
					row["Sequence"]=k;
					row["FoliNumb"]=Convert.ToString(reportTable.Rows[k]["FoliNumb"]);
					row["trandate"]=Convert.ToDateTime(reportTable.Rows[k]["trandate"]);
					row["MembInde"]=Convert.ToInt16(reportTable.Rows[k]["MembInde"]);
                    row["TranTypeDesc"] = Convert.ToString(reportTable.Rows[k]["FundName"]);
					row["FundName"]=Convert.ToString(reportTable.Rows[k]["ShorName"]);

					row["Folio"] = Convert.ToString(reportTable.Rows[k]["FoliNumb"]);
					// Inserting at k pushes the current row down by one, so after the increment
					// below the loop revisits it.
					reportTable.Rows.InsertAt(row,k);
				}
				k++;
				// Remembering the key here makes that revisit fall into the summing branch.
				Foliocheck=currfolio;
				fundcheck=currFund;
			}
			#endregion
			// Reached only when the table has no rows; otherwise the last-row branch returns.
			return reportTable;

		}

		/// <summary>
		/// Builds the summary text with seven HTML non-breaking spaces between items, rounding
		/// amounts to whole numbers and percentages to two decimals.
		/// </summary>
		private string MakeSummaryString(decimal investments, decimal dividends,
			decimal withdrawals, decimal marketValue, decimal absRet, decimal xirr)
		{
			System.Text.StringBuilder strInvInfo= new System.Text.StringBuilder();
			strInvInfo.Append("Investments: ");
			strInvInfo.Append(Math.Round(investments,0));
			strInvInfo.Append("&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;");
			strInvInfo.Append("Dividends: ");
			strInvInfo.Append(Math.Round(dividends,0));
			strInvInfo.Append("&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;");
			strInvInfo.Append("Withdrawals: ");
			strInvInfo.Append(Math.Round(withdrawals,0));
			strInvInfo.Append("&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;");
			strInvInfo.Append("Market Value: ");
			strInvInfo.Append(Math.Round(marketValue,0));
			
			// A zero absolute return is left out of the text.
			if (absRet!=0)
			{
				strInvInfo.Append("&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;");
				strInvInfo.Append("Abs. Returns: ");
				strInvInfo.Append(Math.Round(absRet,2));
				strInvInfo.Append("%");
			}

			// Negative XIRR is set to 0 and so is left out, as is a zero value. For example, -3.5
			// prints nothing, while 12.346 prints XIRR: 12.35%.
			if(xirr < 0)
				xirr =0;
			if (xirr!=0)
			{
				strInvInfo.Append("&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;");
				strInvInfo.Append("XIRR: ");
				strInvInfo.Append(Math.Round(xirr,2));
				strInvInfo.Append("%");
			}
			return strInvInfo.ToString();
		}
		#endregion
	}

}
