/*
 * Rebuilds calculation records from the quantity report table XML after a change.
 * PreliminaryAnalysis reads the single result-data block and builds a row-GUID to chapter mapping.
 * It then walks each add, delete or modify header under the change-ID node and turns its rows into
 * ResultWithChapter objects through GetAddingResult, GetDeleteResult or GetChangingResult, which
 * all fill records with FillMiscellaneous and MakeResultFromTableRow. Records on non-common floors
 * are queued while filling and cloned per floor by DealWithStdFloors, and missing sort values are
 * filled last. InitializeInternalData must run first, after _IsQdOrDeProject is set, because it
 * creates the sets and passes the flag to TableVars.
 */
namespace PresentationDatas
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Text;
	using System.IO;
	using CLRBridgeImp;
	using System.Xml.Linq;


	/// <summary>
	/// 变更处理后，需要以工程量报表表格数据为准，整理清单、定额计算数据。
	/// 主要步骤如下
	/// 	1.从表格数据中提取清单定额信息，获得每条记录的章节、清单/定额标记
	/// 	  以及排序值
	/// 	2.处理<变更ID>下的新增、删除、修改记录，生成计算数据对象，
	/// 	  "_CurrentSet"中存储变更后的计算对象，"_PreviousSet"中存储
	/// 	  变更前的计算对象
	/// 	3.切分<标准层>类型的工程量结果，"_splitStdFloors"中存储需要切分的
	/// 	  标准层计算对象
	/// 	4.补充缺少排序值的计算记录
	/// </summary>
	public class TableDataUtilsV2
	{
		/// <summary>
		/// 用于记录清单或定额记录对应的章节信息
		/// </summary>
		private Dictionary<string, Tuple<string, bool, string>> _ChapterMapping;
		/// <summary>
		/// Records after the change: added rows, the post-change side of modified rows and their
		/// parent bills, with standard-floor records replaced by their per-floor clones.
		/// </summary>
		public List<ResultWithChapter> _CurrentSet { get; set; }
		/// <summary>
		/// Records before the change: deleted rows, the pre-change side of modified rows and their
		/// parent bills, split by floor the same way as _CurrentSet.
		/// </summary>
		public List<ResultWithChapter> _PreviousSet { get; set; }
		/// <summary>
		/// Converts a table quantity according to its unit string; it is created and initialised in
		/// InitializeInternalData.
		/// </summary>
		private TableQuantUnitConvert _unitCvt;
		/// <summary>
		/// GUIDs of norm rows already emitted as children of an added or deleted bill, so a later
		/// norm entry with the same GUID is skipped in PreliminaryAnalysis.
		/// </summary>
		private HashSet<string> _addedQdIds;
		/// <summary>
		/// Supplies the attribute names, header names and default values used while reading the
		/// table; it is initialised with the project flag.
		/// </summary>
		private TableVars _tabVars;
		/// <summary>
		/// True by default; it selects the QD版 or DE版 tree, decides whether norm rows get parent
		/// bill records and whether results are marked as bill records.
		/// </summary>
		public bool _IsQdOrDeProject { get; set; }

		/// <summary>
		/// 17.5.27,标准层的CSP计算记录，可能会出现一楼对应多楼，并合并处理的情形
		/// 这样在排序时，很难知道顺序是如何，因此需要将头部的CSP记录，复制多份，并
		/// 调整复制出来的对象中的楼层，"_splitStdFloors"中记录的是需要复制的
		/// CSP头部记录
		/// </summary>
		public List<ResultWithChapter> _splitStdFloors { get; set; }

		/// <summary>
		/// 表格中A栏的楼层信息记录
		/// </summary>
		public List<string> _tableFloors { get; set; }

		/// <summary>
		/// Only the flag is set here; the sets, converter and table variables stay null until
		/// InitializeInternalData runs.
		/// </summary>
		public TableDataUtilsV2()
		{
			this._IsQdOrDeProject = true;
		}


		/// <summary>
		/// Set _IsQdOrDeProject before calling this, because TableVars.Init reads it; calling it
		/// again clears all state for a fresh analysis.
		/// </summary>
		public void InitializeInternalData()
		{
			this._CurrentSet = new List<ResultWithChapter>();
			this._PreviousSet = new List<ResultWithChapter>();
			this._unitCvt = new TableQuantUnitConvert();
			this._addedQdIds = new HashSet<string>();
			this._unitCvt.Init();
			this._tabVars = new TableVars();
			this._tabVars.Init(this._IsQdOrDeProject);
			this._splitStdFloors = new List<ResultWithChapter>();
		}
		/// <summary>
		/// Returns every record built in header order, each header record followed by its related
		/// records, after standard-floor splitting and sort-value filling; the same objects also
		/// end up in _CurrentSet or _PreviousSet.
		/// </summary>
		protected List<ResultWithChapter> PreliminaryAnalysis(XElement root)
		{
			// Rows with an ItemIndex attribute from the after-change tree are the "upper" rows;
			// those under the change-info node are the "lower" rows used for deleted and
			// pre-change data.
			List<XElement> lstQDDE = GetQdOrDeRoot(root, this._IsQdOrDeProject).Descendants()
				.Where(xx => xx.Attributes("ItemIndex").Any()).ToList();
			List<XElement> lstDiffs = GetDiffInfo(root).Descendants()
				.Where(aa => aa.Attributes("ItemIndex").Any()).ToList();

			//获得"GUID -> 章节、清单/定额、排序值"的匹配列表
			this._ChapterMapping = this.GetChapterMapping(this.GetChapterMappingRoot(root));

			List<ResultWithChapter> ret2 = new List<ResultWithChapter>();
			// Each child of this node is a header whose element name is compared with the add,
			// delete and modify names from _tabVars.
			XElement diffIDs = this.GetDiffID(root);

			foreach (XElement cspHeader in diffIDs.Elements())
			{
				string strHeadName = cspHeader.Name.ToString();
				foreach (XElement itemRecord in cspHeader.Elements())
				{
					string strIndexRowGuid = itemRecord.Attribute(this._tabVars._RowGuid).Value;

					/*需要确保cspHeader中的一条记录，在"ChapterMapping"中也能找到对应记录*/
					var matches = this._ChapterMapping.Where(xx => xx.Key == strIndexRowGuid);
					// A row whose GUID has no chapter mapping entry produces no record.
					if (matches.Any())
					{
						var item = matches.First();
						bool bQdOrDe = item.Value.Item2;

						/*使用"_addedQdIds"保证：发生变更的情形下，即使多个CSP头部记录引用
						 * 同一个Item项，也仅仅添加一次*/
						if (bQdOrDe || !this._addedQdIds.Contains(strIndexRowGuid))
						{
							// Either lookup can yield null when the GUID only exists on one side,
							// for example a deleted row has no upper row.
							XElement upperQddeRow = lstQDDE.Find(xx => xx.
								Attribute(this._tabVars._RowGuid).Value == strIndexRowGuid);
							XElement lowerQddeRow = lstDiffs.Find(xx => xx.
								Attribute(this._tabVars._RowGuid).Value == strIndexRowGuid);

							ResultWithChapter resultChapter = new ResultWithChapter();

							//所属章节中文名字
							resultChapter._strChapter = matches.First().Value.Item1;

							/*清单定额信息中的排序值
							 * 17.6.16,该值可能为空*/
							resultChapter._chapterOrderNum = matches.First().Value.Item3;
							resultChapter._QdOrDe = bQdOrDe;

							//需要分类处理较好
							List<ResultWithChapter> otherResults = null;
							// In a bill/norm project a norm entry under the add or delete header
							// is skipped, because adding or deleting its bill already emits the
							// bill's norms as children.
							if (this._tabVars._IdAdd == strHeadName)
							{
								if (!bQdOrDe && this._IsQdOrDeProject)
									continue;

								// The floor element is passed as null because GetAddingResult
								// finds it from the row itself.
								otherResults = GetAddingResult(null, upperQddeRow,
									lstQDDE, lstDiffs, resultChapter, bQdOrDe);

								this._CurrentSet.Add(resultChapter);
								this._CurrentSet.AddRange(otherResults);
							}
							else if (this._tabVars._IdDelete == strHeadName)
							{
								if (!bQdOrDe && this._IsQdOrDeProject)
									continue;

								// A deleted row is built from the change-info tree, since it no
								// longer exists in the after-change tree.
								otherResults = GetDeleteResult(lowerQddeRow,
									lstQDDE, lstDiffs, resultChapter, bQdOrDe);

								this._PreviousSet.Add(resultChapter);
								this._PreviousSet.AddRange(otherResults);
							}
							else if (this._tabVars._IdModify == strHeadName)
							{

								// Item1 and Item2 are the after and before records; Item3 and
								// Item4 are parent bills built for a norm and are null for bill
								// rows or non-bill/norm projects.
								var varChg = GetChangingResult(upperQddeRow, lowerQddeRow,
									lstQDDE, lstDiffs, bQdOrDe);
								// The pre-change record goes into otherResults so it is appended
								// to the returned list right after the post-change one.
								otherResults = new List<ResultWithChapter>();
								otherResults.Add(varChg.Item2);
								resultChapter = varChg.Item1;
								this._CurrentSet.Add(varChg.Item1);
								this._PreviousSet.Add(varChg.Item2);

								if (this._IsQdOrDeProject)
								{
									if (!bQdOrDe)
									{
										// A changed norm reuses a parent bill record already
										// collected in the results when the GUIDs match; only when
										// none is found is the freshly built parent kept, so each
										// bill appears once in the output. A parent that is not kept
										// is not split by floor either.
										var parentQd = ret2.Where(xx => xx._rowGuid == varChg.Item3._rowGuid);
										// Reusing a bill already in the results keeps each bill
										// once in the output; the fresh parent is then dropped
										// from the split list, because FillMiscellaneous queued it
										// there when its floor is a standard floor.
										if (parentQd.Any())
										{
											resultChapter._ParentQd = parentQd.First();
											this._splitStdFloors.Remove(varChg.Item3);
										}
										else
										{
											otherResults.Add(varChg.Item3);
											this._CurrentSet.Add(varChg.Item3);
										}

										var parentQd2 = ret2.Where(xx => xx._rowGuid == varChg.Item4._rowGuid);
										if (parentQd2.Any())
										{
											otherResults[0]._ParentQd = parentQd2.First();
											this._splitStdFloors.Remove(varChg.Item4);
										}
										else
										{
											otherResults.Add(varChg.Item4);
											this._PreviousSet.Add(varChg.Item4);
										}
									}
									else
									{
										// A changed bill whose GUID is already in the results, for
										// example as the parent of an earlier changed norm, is
										// dropped entirely from both sets and the split list so it
										// is not listed twice.
										var matches3 = ret2.Where(xx => xx._rowGuid == resultChapter._rowGuid);
										if (matches3.Any())
										{
											resultChapter = null;
											this._CurrentSet.Remove(varChg.Item1);
											this._PreviousSet.Remove(varChg.Item2);
											this._splitStdFloors.Remove(varChg.Item1);
											this._splitStdFloors.Remove(varChg.Item2);
											otherResults.Clear();
										}
									}
								}
							}

							// resultChapter is null only when a duplicate changed bill was dropped
							// above.
							if (resultChapter != null)
								ret2.Add(resultChapter);
							if (otherResults != null)
								ret2.AddRange(otherResults);
						}
					}
				}
			}

			//获得字符串类型的楼层名字，因为后面清单、定额结果排序核心算法需要查询该列表
			this._tableFloors = this.GetAllEngFlrs(ret2);

			//处理"标准楼层/标准层"
			this.DealWithStdFloors(this._splitStdFloors, ret2);
			// Runs last, so records added by DealWithStdFloors are covered as well.
			this.FillExtraSortNumber(ret2);
			return ret2;
		}
		protected void FillExtraSortNumber(List<ResultWithChapter> results)
		{
			/*
			 * The validity of "SortNumber" field in "Qd" and "De" nodes is 
			 * a little bit sketchy. Fill in the blank according to the 
			 * Item.Guid record within the "_ChapterMapping" field.
			 */
			results.ForEach(xx =>
				{
					// Only header records get a sort value in PreliminaryAnalysis; child norms and
					// parent bills built by the helpers get theirs here from the mapping, which
					// holds "99999" when the table gave none.
					if (string.IsNullOrEmpty(xx._chapterOrderNum) && xx._cspElement!=null)
					{
						string strIndexRowGuid = xx._cspElement.Attribute(this._tabVars._RowGuid).Value;
						var matches = this._ChapterMapping.Where(yy => yy.Key==strIndexRowGuid);
						if (matches.Any())
							xx._chapterOrderNum = matches.First().Value.Item3;
					}
				});
		}
		/// <summary>
		/// 17.5.27,获得所有楼层的字符串表达式
		/// </summary>
		/// <param name="allResult"></param>
		/// <returns></returns>
		protected List<string> GetAllEngFlrs(List<ResultWithChapter> allResult)
		{
			// Distinct keeps first-seen order, so records on floors "1", "2", "1" give ["1", "2"].
			List<string> flrNames = allResult.Select(xx => xx._oneRec.ciFloorRecIndex.strEngFloor).Distinct().ToList();
			return flrNames;
		}
		/// <summary>
		/// 17.5.27,切分标准层对象
		/// </summary>
		/// <param name="stdFlrs"></param>
		/// <param name="allResult"></param>
		protected void DealWithStdFloors(List<ResultWithChapter> stdFlrs, List<ResultWithChapter> allResult)
		{
			SortTreeNodeObject stringHelper = new SortTreeNodeObject();
			// The originals are removed from the result list first, and their clones are appended
			// at its end in their place.
			allResult.RemoveAll(xx => stdFlrs.Contains(xx));

			List<Tuple<ResultWithChapter, List<ResultWithChapter>>> resultWithSplitFlrs =
				new List<Tuple<ResultWithChapter, List<ResultWithChapter>>>();

			List<Tuple<ResultWithChapter, List<ResultWithChapter>>> Chgs =
				new List<Tuple<ResultWithChapter, List<ResultWithChapter>>>();
			foreach (ResultWithChapter router in stdFlrs)
			{
				string strFlrExpression = router._oneRec.ciFloorRecIndex.strEngFloor;

				//拆分楼层表达式
				List<string> stdFlrs2 = stringHelper.SplitStdFloor(strFlrExpression);

				//找到当前计算记录所在的数组，并将它移除
				List<ResultWithChapter> parentList = null;
				// The record's owning set is looked up so its clones can replace it there.
				if (this._PreviousSet.Contains(router))
					parentList = this._PreviousSet;
				else if (this._CurrentSet.Contains(router))
					parentList = this._CurrentSet;

				List<ResultWithChapter> resultGenFrmStds = new List<ResultWithChapter>();
				foreach (string cssStdFlr2 in stdFlrs2)
				{
					// Each clone takes one split floor as its quality floor but keeps the whole
					// expression as its engineering floor; an expression that splits into three
					// floors yields three clones, each added to the result list, the owning set
					// and this record's split list.
					ResultWithChapter sonRouter = router.CloneMyself() as ResultWithChapter;
					sonRouter._oneRec.ciFloorRecIndex.strQualityFloor = cssStdFlr2;
					sonRouter._oneRec.ciFloorRecIndex.strEngFloor = strFlrExpression;
					allResult.Add(sonRouter);
					parentList.Add(sonRouter);
					resultGenFrmStds.Add(sonRouter);
				}

				// Only the per-floor clones remain in the owning set.
				parentList.Remove(router);

				//按是否有父清单分别记录切分结果
				var splitResult = new Tuple<ResultWithChapter, List<ResultWithChapter>>(router, resultGenFrmStds);
				// Records without a parent bill, such as bills, are kept apart from norms that
				// point to a parent so the norms can be relinked below.
				if (router._ParentQd == null)
					resultWithSplitFlrs.Add(splitResult);
				else
					Chgs.Add(splitResult);

			}
			// Only a bill/norm project has parent links to relink.
			if (!this._IsQdOrDeProject)
				return;

			/*
			 * 这段代码用于分解父对象也包含在一块的子对象情形，例如2个定额记录
			 * 可能被分为4条，它的父对象是1条清单记录
			 */
			foreach (var cChg in Chgs)
			{
				ResultWithChapter sonRouter = cChg.Item1;
				// The split entry of the norm's parent bill is found by the original, unsplit
				// parent object.
				var matches = resultWithSplitFlrs.Where(xx => sonRouter._ParentQd == xx.Item1);

				//应该只有一条匹配结果
				if (matches.Any())
				{
					List<ResultWithChapter> parentList = matches.First().Item2;
					foreach (var oneRouter in cChg.Item2)
					{
						// Each norm clone is linked to the parent clone on the same quality floor;
						// for example one bill split into 2 floors and its 2 norms split into 4
						// clones give each norm clone the bill clone of its floor. When the parent
						// was not split, the norm clones keep the original parent.
						string strQuantFlr = oneRouter._oneRec.ciFloorRecIndex.strQualityFloor;
						var matching = parentList.Where(xx =>
							xx._oneRec.ciFloorRecIndex.strQualityFloor == strQuantFlr);

						if (matching.Any())
							oneRouter._ParentQd = matching.First();
					}
				}
			}
		}
		/// <summary>
		/// Each descendant of the mapping root becomes an entry keyed by its RowGuid;
		/// Dictionary.Add throws on a duplicate key.
		/// </summary>
		protected Dictionary<string, Tuple<string, bool, string>> GetChapterMapping(XElement chMappingRoot)
		{
			/*
			 * 记录对应的Value中成员，Item1是清单章节或是定额章节名字；
			 * Item2是清单、定额true/false；Item3是排序值
			 */
			Dictionary<string, Tuple<string, bool, string>> ret = new Dictionary<string, Tuple<string, bool, string>>();
			foreach (var itmRec in chMappingRoot.Descendants())
			{
				/*
			   * 17.5.27
			   * 即使在清单变更的情形下，AJ中也会记录本清单定额汇总包含
			   * 那些清单项的快照，这些记录可用于获得章节信息，包括是清
			   * 单还是定额
			  */
				string strChapter = null;
				bool QdOrDe = false;
				// An element without the bill chapter attribute is treated as a norm and must then
				// carry the norm chapter attribute.
				if (itmRec.Attribute(this._tabVars._QdChapter) == null)
				{
					QdOrDe = false;
					strChapter = itmRec.Attribute(this._tabVars._DeChapter).Value;
				}
				else
				{
					QdOrDe = true;
					strChapter = itmRec.Attribute(this._tabVars._QdChapter).Value;
				}

				// An empty chapter name falls back to the "other" chapter name from _tabVars.
				if (strChapter == string.Empty)
					strChapter = this._tabVars._OtherChapter;

				
				// "99999" is the sort value when the attribute is missing or empty.
				string rowIndex = "99999";
				if (itmRec.Attribute(this._tabVars._QdOrDeSortNumber) != null)
				{
					// Keep the default sequence if the sort number is empty
					var seq = itmRec.Attribute(this._tabVars._QdOrDeSortNumber).Value;
					if (!string.IsNullOrEmpty(seq))
						rowIndex = seq;
				}
				Tuple<string, bool, string> tv =new Tuple<string, bool, string>(strChapter, QdOrDe, rowIndex);
				ret.Add(itmRec.Attribute("RowGuid").Value, tv);
			}

			return ret;
		}
		/// <summary>
		/// 17.2.28
		/// 根据变更后、变更前的记录行生成计算数据，定额行还会生成
		/// 对应的父清单计算数据
		/// </summary>
		/// <param name="upperRow"></param>
		/// <param name="lowerRow"></param>
		/// <param name="upperQdde"></param>
		/// <param name="lowerQdde"></param>
		/// <param name="bQdRow"></param>
		/// <returns></returns>
		protected Tuple<ResultWithChapter, ResultWithChapter, ResultWithChapter, ResultWithChapter>
			GetChangingResult(XElement upperRow, XElement lowerRow, List<XElement> upperQdde,
			List<XElement> lowerQdde, bool bQdRow)
		{
			// The floor is found from the after-change row and is used for both sides of the
			// change.
			XElement flrElement = this.FindFloorParent(upperRow);

			ResultWithChapter resultUpper = new ResultWithChapter();
			ResultWithChapter resultLower = new ResultWithChapter();
			this.FillMiscellaneous(flrElement, upperRow, resultUpper, bQdRow);
			this.FillMiscellaneous(flrElement, lowerRow, resultLower, bQdRow);
			// A changed bill row needs no parent records, so Item3 and Item4 are null.
			if (bQdRow)
				return new Tuple<ResultWithChapter, ResultWithChapter, ResultWithChapter, ResultWithChapter>
					(resultUpper, resultLower, null, null);

			if (!this._IsQdOrDeProject)
				return new Tuple<ResultWithChapter, ResultWithChapter, ResultWithChapter, ResultWithChapter>
					(resultUpper, resultLower, null, null);

			/*处理那些被变更的定额记录
			 * 17.5.27,根据定额记录获得清单记录，其中的记录作为它的父节点.
			 * 为了方便，直接让定额记录引用同样的清单节点数据
			 */
			ResultWithChapter qdWhenUpperDe = new ResultWithChapter();
			ResultWithChapter qdWhenLowerDe = new ResultWithChapter();
			if (this._IsQdOrDeProject)
			{
				/*17.5.27,定额行的父节点就是它所属的清单行*/
				this.FillMiscellaneous(flrElement, upperRow.Parent, qdWhenUpperDe, true);
				this.FillMiscellaneous(flrElement, upperRow.Parent, qdWhenLowerDe, true);
			}
			else
			{
				this.FillMiscellaneous(flrElement, upperRow, qdWhenUpperDe, true);
				this.FillMiscellaneous(flrElement, upperRow, qdWhenLowerDe, true);
			}
			// These links are set after FillMiscellaneous, because it clears _ParentQd.
			resultUpper._ParentQd = qdWhenUpperDe;
			resultLower._ParentQd = qdWhenLowerDe;

			this.ClearQuant(qdWhenUpperDe._oneRec.ciResultRecIndex);
			this.ClearQuant(qdWhenLowerDe._oneRec.ciResultRecIndex);

			return new Tuple<ResultWithChapter, ResultWithChapter, ResultWithChapter, ResultWithChapter>
				( resultUpper, resultLower,qdWhenUpperDe, qdWhenLowerDe);
		}
		/// <summary>
		/// 17.2.28
		/// 根据被删除的记录行生成计算数据
		/// </summary>
		/// <param name="lowerRow"></param>
		/// <param name="upperQdde"></param>
		/// <param name="lowerQdde"></param>
		/// <param name="resultChapter"></param>
		/// <param name="bQdRow"></param>
		/// <returns></returns>
		protected List<ResultWithChapter> GetDeleteResult(XElement lowerRow, List<XElement> upperQdde,
			List<XElement> lowerQdde, ResultWithChapter resultChapter, bool bQdRow)
		{
			// The floor element found here is recomputed by GetAddingResult from the same row.
			XElement flrElement = this.FindFloorParent(lowerRow);
			return this.GetAddingResult(flrElement, lowerRow, upperQdde, lowerQdde, resultChapter, bQdRow);
		}

		/// <summary>
		/// The flrElement argument is replaced by the floor found from the row, so callers may pass
		/// null.
		/// </summary>
		protected List<ResultWithChapter> GetAddingResult(XElement flrElement, XElement upperRow,
			List<XElement> upperQdde, List<XElement> lowerQdde, ResultWithChapter resultChapter, bool bQdRow)
		{
			flrElement = this.FindFloorParent(upperRow);
			this.FillMiscellaneous(flrElement, upperRow, resultChapter, bQdRow);
			List<ResultWithChapter> ret = new List<ResultWithChapter>();


			// For a bill, each direct child row with an ItemIndex becomes a norm record pointing
			// to this bill, and its GUID is recorded in _addedQdIds.
			if (bQdRow)
			{
				/*17.5.27,清单行下的定额行也一并生成计算数据*/
				var insideQde = upperRow.Elements().Where(xx => xx.Attributes("ItemIndex").Any());

				foreach (XElement itmQDERow in insideQde)
				{
					ResultWithChapter resultOtherLine = new ResultWithChapter();
					this.FillMiscellaneous(flrElement, itmQDERow, resultOtherLine, false);
					resultOtherLine._ParentQd = resultChapter;
					ret.Add(resultOtherLine);
					this._addedQdIds.Add(itmQDERow.Attribute(this._tabVars._RowGuid).Value);
				}
			}
			else
			{
				// For a norm, a parent bill record is built from the XML parent row only in a
				// bill/norm project; otherwise the returned list stays empty.
				ResultWithChapter upperQdResult = new ResultWithChapter();
				if (this._IsQdOrDeProject)
				{
					this.FillMiscellaneous(flrElement, upperRow.Parent, upperQdResult, true);
					this.ClearQuant(upperQdResult._oneRec.ciResultRecIndex);
					resultChapter._ParentQd = upperQdResult;
					ret.Add(upperQdResult);
				}
			}
			return ret;
		}
		/// <summary>
		/// Callers that need a parent link set _ParentQd after calling this, because it is reset to
		/// null here.
		/// </summary>
		protected void FillMiscellaneous(XElement flrElement, XElement cspElement, ResultWithChapter chapResult, bool bQdRow)
		{
			chapResult._QdOrDe = bQdRow;
			chapResult._ParentQd = null;
			chapResult._oneRec.ciFloorRecIndex.strEngFloor = flrElement.Attribute("层").Value;
			// The quality floor starts equal to the engineering floor; DealWithStdFloors overrides
			// it on per-floor clones.
			chapResult._oneRec.ciFloorRecIndex.strQualityFloor = chapResult._oneRec.ciFloorRecIndex.strEngFloor;

			chapResult._oneRec.ciComponentRecIndex.strEngFloor = chapResult._oneRec.ciFloorRecIndex.strEngFloor;
			chapResult._oneRec.ciAttrRecIndex.strDispName = cspElement.Attribute("Item").Value;
			chapResult._oneRec.ciAttrRecordRecIndex.strName = cspElement.Attribute("ItemName").Value;
			chapResult._oneRec.ciAttrRecIndex.nSubCompType = -1;

			// A missing or empty position falls back to the "other" location from _tabVars.
			string others = (string)cspElement.Attribute("Prosition");
			if (others == null || others == string.Empty)
				others = this._tabVars._OtherLocation;
			chapResult._oneRec.ciComponentRecIndex.strAxisPosition = others;

			chapResult._oneRec.ciComponentRecIndex.nCompType = this._tabVars._TableCompType;
			chapResult._rowGuid = cspElement.Attribute("RowGuid").Value;

			chapResult._oneRec.ciAttrRecordRecIndex.strIndex = cspElement.Attribute("ItemIndex").Value;
			chapResult._oneRec.ciAttrRecordRecIndex.strUnit = cspElement.Attribute("Unit").Value;

			// This also queues the record for splitting when its floor is not a common floor.
			MakeResultFromTableRow(flrElement, cspElement, bQdRow, chapResult);

			string strIndexRowGuid = cspElement.Attribute(this._tabVars._RowGuid).Value;

			//查找章节名字
			if (this._ChapterMapping.ContainsKey(strIndexRowGuid))
			{
				chapResult._strChapter = this._ChapterMapping[strIndexRowGuid].Item1;
			}
			// The row element is kept so FillExtraSortNumber can look its GUID up later.
			chapResult._cspElement = cspElement;
		}

		protected void MakeResultFromTableRow(XElement flrElement, XElement aRow, bool bQd, ResultWithChapter oneCal)
		{
			SLBDMResultRecN quantResult = oneCal._oneRec.ciResultRecIndex;
			// Results are marked as bill records only in a bill/norm project.
			if (this._IsQdOrDeProject)
				quantResult.bQDRec = bQd;
			else
				quantResult.bQDRec = false;

			quantResult.sQdItemFeature = new SLBDMQdItemFeatureN();
			quantResult.sQdItemFeature.bIsTextItemFeature = false;

			// Only a bill row with a project feature element gets features read from the table.
			if (bQd && aRow.Element(this._tabVars._ProjectFeature) != null)
			{
				// An XMTZ value that differs from the default marker is stored as text; otherwise
				// the features are read as name and value pairs from the feature element's
				// children.
				if (aRow.Attribute("XMTZ").Value != this._tabVars._DefaultCharator)
				{
					quantResult.sQdItemFeature.bIsTextItemFeature = true;
					quantResult.sQdItemFeature.strTextItemFeature = aRow.Attribute("XMTZ").Value;
				}
				else
				{
					quantResult.sQdItemFeature.cTableItemFeatureVec = new List<STableQdItemCharacterN>();
					quantResult.sQdItemFeature.bIsTextItemFeature = false;

					//清单项目特征列表
					foreach (XElement itmSingleFeature in aRow.Element(this._tabVars._ProjectFeature).Elements())
					{
						STableQdItemCharacterN singleFeAtom = new STableQdItemCharacterN();
						singleFeAtom.m_strItemName = itmSingleFeature.Attribute("XMTZName").Value;
						singleFeAtom.m_strItemValue = itmSingleFeature.Attribute("XMTZValue").Value;

						quantResult.sQdItemFeature.cTableItemFeatureVec.Add(singleFeAtom);
					}
				}
			}


			{
				//17.10.15,需要转换单位
				double dValue = System.Convert.ToDouble(aRow.Attribute("Quantity").Value, System.Globalization.CultureInfo.InvariantCulture);
				// The quantity is written with a decimal point whatever the culture, and is then
				// converted by unit.
				quantResult.m_dMasterResult = this._unitCvt.Convert(aRow.Attribute("Unit").Value, dValue);

				//17.5.27,处理那些楼层名字为标准层的计算记录
				this.DealWithStdFlr(flrElement, oneCal);
			}
		}

		/// <summary>
		/// 17.5.27,非普通楼层的计算记录都将被附加到"_splitStdFloors"字段中，
		/// 之后再进行切分
		/// </summary>
		private void DealWithStdFlr(XElement flrElement, ResultWithChapter oneCal)
		{
			// Every record filled by FillMiscellaneous passes through here, parent bills built for
			// norms included.
			if (flrElement == null)
				return;
			string attrEngFlr = flrElement.Attribute("层").Value;
			if (string.Empty == attrEngFlr)
				return;

			/*
			 * Records whose floor is not a common floor describe several
			 * floors and are collected here to be split later.
			 */
			SortTreeNodeObject guess = new SortTreeNodeObject();
			// Records whose floor is not a common floor are queued for splitting.
			if (!guess.IsCommonFloor(attrEngFlr))
			{
				this._splitStdFloors.Add(oneCal);
			}
		}
		protected void ClearQuant(SLBDMResultRecN quantAtom)
		{
		}
		/// <summary>
		/// The search starts at the node's parent and returns the nearest ancestor with a "层"
		/// attribute, or null when none exists.
		/// </summary>
		protected XElement FindFloorParent(XElement currNode)
		{
			/*回溯"currNode."的祖先节点，直到找到最近祖先的层属性，
			 * 也就是当前工程量记录对应的楼层*/
			var tempNode = currNode.Parent;
			for (; tempNode != null; tempNode = tempNode.Parent)
			{
				var ctrlPrimary = tempNode.Attributes("层");
				if (ctrlPrimary.Any())
					return tempNode;
			}
			return null;
		}

		/// <summary>
		/// First() throws InvalidOperationException when the root has no 工程量结果数据 child; a missing
		/// 变更ID node gives null.
		/// </summary>
		protected XElement GetDiffID(XElement root)
		{
			var mainResultData = root.Elements().Where(aa => aa.Name == "工程量结果数据");

			//17.2.28,只会有一块结果数据
			var matches = mainResultData.First().Descendants().
				Where(aa => aa.Name == "变更ID");

			if (matches.Any())
				return matches.First();
			return null;
		}

		/// <summary>
		/// Returns the first 变更信息 node inside the result data, which holds the rows as they were
		/// before the change, or null.
		/// </summary>
		protected XElement GetDiffInfo(XElement root)
		{
			var mainResultData = root.Elements().Where(aa => aa.Name == "工程量结果数据");

			//17.2.28,只会有一块结果数据
			var matches = mainResultData.First().Descendants().
				Where(aa => aa.Name == "变更信息");
			if (matches.Any())
				return matches.First();
			return null;
		}

		/// <summary>
		/// The bill-version tree is used in a bill/norm project and the norm-version tree
		/// otherwise.
		/// </summary>
		protected XElement GetQdOrDeRoot(XElement root, bool bQdOrDe)
		{
			string searchNode = "DE版";
			if (bQdOrDe)
				searchNode = "QD版";

			var mainResultData = root.Elements().Where(aa => aa.Name == "工程量结果数据");

			//17.2.28,只会有一块结果数据
			var matches = mainResultData.First().Descendants().
				Where(aa => aa.Name == searchNode);
			if (matches.Any())
				return matches.First();
			return null;
		}

		/// <summary>
		/// Returns the first 清单定额信息 node, whose descendants feed GetChapterMapping, or null.
		/// </summary>
		protected XElement GetChapterMappingRoot(XElement root)
		{
			var mainResultData = root.Elements().Where(aa => aa.Name == "工程量结果数据");

			//17.2.28,只会有一块结果数据
			var matches = mainResultData.First().Descendants().
				Where(aa => aa.Name == "清单定额信息");
			if (matches.Any())
				return matches.First();
			return null;
		}


		/// <summary>
		/// A missing file raises FileNotFoundException with the path in its message; otherwise the
		/// whole file is loaded as one element tree.
		/// </summary>
		protected XElement GetXmlRoot(string strFilePath)
		{
			if (!File.Exists(strFilePath))
				throw new FileNotFoundException("文件：" + strFilePath + "找不到");

			return XElement.Load(strFilePath);

		}
	}

}
