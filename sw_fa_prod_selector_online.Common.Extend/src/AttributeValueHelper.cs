/*
 * Parses and merges the option strings that product code patterns store for each attribute, and
 * narrows the cached pattern list to the patterns that match chosen values. AttributeValueType
 * picks the string's shape: comma lists for Single, specs such as "30,75,380~600/16" for Range,
 * and plain strings otherwise. GetRangeVal and GetSingleValList parse one string, AnalySisVal
 * merges several strings of one attribute into an AttributeValueModel, and CheckVal tests one
 * value against one string. AnalyData combines these over the patterns and attributes held in
 * Cache.ProductSelectionRes, which it reads without reassigning. Except in CheckVal, failures are
 * caught and logged, so callers get partly built results instead of exceptions.
 */
using sw_fa_prod_selector_online.Model.APIRes;
using sw_fa_prod_selector_online.Model.APIReq;
using sw_fa_prod_selector_online.Model.Enumable;
using sw_fa_prod_selector_online.Model.Selector;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace sw_fa_prod_selector_online.Common.Extend
{
    /// <summary>
    /// All members are static and keep no state of their own; only AnalyData reads shared data,
    /// through Cache.ProductSelectionRes.
    /// </summary>
    public  class AttributeValueHelper
    {
        /// <summary>
        /// Splits a comma-separated option list into tokens, keeping duplicates and surrounding
        /// spaces as they are. Null, empty or whitespace input gives an empty list.
        /// </summary>
        public static List<string> GetSingleVals(string valStr)
        {
            List<string> vals= new List<string>();
            if (!string.IsNullOrWhiteSpace(valStr))
            {
                // Tokens are not trimmed, so "a, b" yields "a" and " b", and CheckVal's Single
                // case will not match "b" against it.
                var tokens = valStr.Split(',');
                for (int i = 0; i < tokens.Length; i++)
                {
                    vals.Add(tokens[i]);
                }
            }
            return vals;
        }
        /// <summary>
        /// 以字符串的形式提取单选值
        /// </summary>
        /// <param name="valStr"></param>
        /// <returns></returns>
        public static List<SingleSelectValModel> GetSingleValList(string valStr)
        {
            List<SingleSelectValModel> vals = new List<SingleSelectValModel>();
            if (!string.IsNullOrWhiteSpace(valStr))
            {
                var tokens= valStr.Split(',');
                for (int i = 0; i < tokens.Length; i++)
                {
                    // Only the first copy of a token is kept, and Index records its position in
                    // the split, so indexes can skip: "a,b,a,c" gives a:0, b:1, c:3.
                    if (vals.FirstOrDefault(x => x.SingleSelectVal == tokens[i]) == null)
                    {
                        vals.Add(new SingleSelectValModel { Index = i, SingleSelectVal = tokens[i] });
                    }                    
                }
            }
            
            return vals;

        }
        /// <summary>
        /// 解析范围值
        /// </summary>
        /// <param name="valStr"></param>
        /// <returns></returns>
        public static RangeModel GetRangeVal(string valStr)
        {
            RangeModel rangeModel = new RangeModel();
            // A malformed number stops parsing partway through. The caller then gets a partly
            // filled model, with values read so far kept and the rest left at defaults, instead of
            // an exception.
            try
            {
                rangeModel.SpecificValues = new List<double>();
                if (!string.IsNullOrWhiteSpace(valStr))
                {
                    // Example: "30,75,380~600/16" splits into the list part "30,75,380~600" and
                    // the step "16", giving SpecificValues [30, 75], MinNum 380, MaxNum 600 and
                    // StepUpValue 16.
                    string[] parts = valStr.Split('/');
                    string[] items = parts[0].Split(',');
                    for (int i = 0; i < items.Length; i++)
                    {
                        // Each item holding "~" overwrites MinNum and MaxNum, so with "1~5,10~20"
                        // only the last pair, 10 and 20, is kept; text after a second "~" in one
                        // item is not read.
                        if (items[i].Contains("~"))
                        {
                            var bounds = items[i].Split('~');
                            rangeModel.MinNum = double.Parse(bounds[0]);
                            rangeModel.MaxNum = double.Parse(bounds[1]);

                        }
                        else
                        {
                            rangeModel.SpecificValues.Add(double.Parse(items[i]));

                        }
                    }
                    // Anything after a second "/" is ignored. Without a "/", StepUpValue keeps its
                    // default.
                    if (parts.Length == 2)
                    {
                        // A step that is not a number, such as "x", throws here; the catch then
                        // returns the model with the list part already set but no step.
                        rangeModel.StepUpValue = Convert.ToDouble(parts[1]);
                    }


                }
            }
            catch (Exception ex)
            {

                // The error goes only to the console, not through LogHelper as in the other
                // methods.
                Console.WriteLine(string.Format("{0}:{1}", DateTime.Now, ex.Message));
            }
            return rangeModel;
        }
        /// <summary>
        /// 验证对应校验值是否在指定属性值范围内
        /// </summary>
        /// <param name="type"></param>
        /// <param name="val"></param>
        /// <param name="checkVal"></param>
        /// <returns></returns>
        public static bool CheckVal(AttributeValueType type, string val, string checkVal)
        {
            bool isPass = false;

            // Example: val "30,75,380~600" passes for checkVal "400" through the span and for "75"
            // through SpecificValues, and fails for "100", which is below 380 and not listed.
            switch (type)
            {
                case AttributeValueType.Range:
                    RangeModel rangeModel = GetRangeVal(val);
                    // Both bounds are inclusive, as in AnalyData. A non-numeric checkVal throws.
                    if (rangeModel.MinNum<=Convert.ToDouble(checkVal) && rangeModel.MaxNum >= Convert.ToDouble(checkVal))
                    {
                        isPass = true;
                    }
                    else if ((rangeModel.SpecificValues != null) && (rangeModel.SpecificValues.Where(x => x == Convert.ToDouble(checkVal)).Count() > 0))
                    {
                        isPass = true;
                    }
                    break;
                case AttributeValueType.InputBox:
                    // Free-text attributes accept any checkVal, including null or empty.
                    isPass = true;
                    break;
                case AttributeValueType.Single:
                    // Matching is exact and case-sensitive against the untrimmed tokens; a null
                    // checkVal never matches, because FirstOrDefault then returns null.
                    if (GetSingleVals(val).FirstOrDefault(x => x == checkVal) != null)
                    {
                        isPass = true;
                    }
                    break;
                default:
                    // Every type not handled above falls back to exact string equality, so two
                    // nulls also pass.
                    if (val == checkVal)
                    {
                        isPass = true;
                    }
                    break;
            }
            return isPass;
        }
        /// <summary>
        /// 属性值校验
        /// </summary>
        /// <param name="type"></param>
        /// <param name="vals"></param>
        public static AttributeValueModel AnalySisVal(AttributeValueType type, List<string> vals)
        {
            // This empty model is what comes back for an empty list, for InputBox, and when an
            // exception is caught; a null vals throws at Count, is logged, and also yields it.
            // Only the Range case can return null.
            AttributeValueModel attributeValueModel = new AttributeValueModel();
            try
            {
                if (vals.Count > 0)
                {
                    switch (type)
                    {
                        case AttributeValueType.InputBox:
                            break;
                        case AttributeValueType.Range:
                            List<double> minNums = new List<double>();
                            List<double> maxNums = new List<double>();
                            List<double> specificValues = new List<double>();
                            List<double> stepUpValues = new List<double>();
                            // This list is rebuilt so that only specifics lying outside the merged
                            // span are kept.
                            attributeValueModel.RangeModel.SpecificValues = new List<double>();
                            // Example: "30,75,380~600/16" and "100~150/16" give minNums [380,
                            // 100], maxNums [600, 150], specifics [30, 75] and one step 16, so
                            // ValStr becomes "[100~600],30,75/16".
                            foreach (var val in vals)
                            {
                                if (!string.IsNullOrWhiteSpace(val))
                                {
                                    //“|”[30,75,180,380~600/16,25,40,63,100~150/1]
                                    RangeModel rangeModel = GetRangeVal(val);
                                    // A string with no "~" still adds the model's unset MinNum and
                                    // MaxNum here, so those defaults take part in Min and Max
                                    // below.
                                    minNums.Add(rangeModel.MinNum);
                                    maxNums.Add(rangeModel.MaxNum);
                                    if (rangeModel.SpecificValues != null)
                                    {
                                        specificValues.AddRange(rangeModel.SpecificValues);
                                    }
                                    if (rangeModel.StepUpValue != null)
                                    {
                                        var stepUpVal = Convert.ToDouble(rangeModel.StepUpValue);
                                        // Steps are collected without repeats, so two inputs both
                                        // ending in "/16" count as one step.
                                        if (stepUpValues.Where(x => x == stepUpVal).Count() == 0)
                                        {
                                            stepUpValues.Add(stepUpVal);
                                        }
                                    }


                                }
                            }
                            
                            // Merging ranges with Min and Max can cover gaps between the source
                            // ranges. For example, 1~5 and 10~20 become [1~20].
                            if (minNums.Count != 0|| maxNums.Count != 0)
                            {
                                attributeValueModel.RangeModel.MinNum = minNums.Min();
                                attributeValueModel.RangeModel.MaxNum = maxNums.Max();
                                attributeValueModel.ValStr = $"[{attributeValueModel.RangeModel.MinNum}~{attributeValueModel.RangeModel.MaxNum}]";
                                //除重之前的区间数据
                                foreach (var item in specificValues.Distinct().ToList())
                                {
                                    // Specific values inside the merged span are dropped, because
                                    // the span already covers them. For example, 30 within
                                    // [16~600] is not listed again.
                                    if (item > attributeValueModel.RangeModel.MaxNum || item < attributeValueModel.RangeModel.MinNum)
                                    {
                                        attributeValueModel.RangeModel.SpecificValues.Add(item);
                                        attributeValueModel.ValStr = attributeValueModel.ValStr + $",{item}";
                                    }
                                }
                                //指定间距数据处理
                                if (stepUpValues.Count == 1)
                                {
                                    attributeValueModel.ValStr = attributeValueModel.ValStr + $"/{stepUpValues.FirstOrDefault()}";
                                    attributeValueModel.RangeModel.StepUpValue = stepUpValues.FirstOrDefault();
                                }
                                else
                                {
                                    // Reached when inputs carry different steps, such as 16 and 1,
                                    // or none at all; the merged model then has no step and ValStr
                                    // has no "/" part.
                                    attributeValueModel.RangeModel.StepUpValue = null;
                                }

                            }
                            else
                            {

                                // Only reached when every entry is blank, since each non-blank
                                // entry adds to both lists; AnalyData checks for this null before
                                // reading the model.
                                attributeValueModel = null;
                            }
                            break;
                        case AttributeValueType.Single:
                            List<SingleSelectValModel> singleVals = new List<SingleSelectValModel>();
                            bool hasBlank = false;
                            foreach (var val in vals)
                            {
                                // A blank entry means "no value" for some pattern. It becomes a
                                // single-space option placed first, ahead of the sorted options.
                                if (string.IsNullOrWhiteSpace(val))
                                {
                                    hasBlank = true;
                                }
                                else
                                {
                                    // Each string is de-duplicated on its own by GetSingleValList;
                                    // repeats across strings are removed after sorting below.
                                    var tempVals = GetSingleValList(val);
                                    singleVals.AddRange(tempVals);
                                }
                            }
                            if (hasBlank)
                            {
                                // The blank option goes only into SingleSelectVals and is never
                                // written into ValStr.
                                attributeValueModel.SingleSelectVals.Add(new SingleSelectValModel { Index = 0, SingleSelectVal = " " });
                            }
                            // Sorting runs before de-duplication, so if the same value came from
                            // several inputs, the copy that sorts first is kept.
                            singleVals = ToSort(singleVals);
                            foreach (var item in singleVals)
                            {
                                // With a blank entry present, a " " token from an input like "a,
                                // ,b" is dropped here, because the " " option already exists.
                                if (attributeValueModel.SingleSelectVals.FirstOrDefault(x => x.SingleSelectVal == item.SingleSelectVal) == null)
                                {
                                    attributeValueModel.SingleSelectVals.Add(item);
                                    attributeValueModel.ValStr = attributeValueModel.ValStr + item.SingleSelectVal + ",";
                                }
                            }
                            // Drops the trailing comma added after each option.
                            attributeValueModel.ValStr = string.IsNullOrWhiteSpace(attributeValueModel.ValStr) ? string.Empty : attributeValueModel.ValStr.TrimEnd(',');
                            break;
                        default:
                            // Other types keep each distinct string as it is, blanks included, in
                            // first-seen order, and do not touch ValStr.
                            foreach (var rec in vals)
                            {
                                if (attributeValueModel.SingleStrSelectVals.FirstOrDefault(x => x == rec) == null)
                                {
                                    attributeValueModel.SingleStrSelectVals.Add(rec);
                                }
                            }
                            break;
                    }



                }
            }
            catch (Exception ex )
            {

                // The model built up to the failure is still returned, so a caught error looks
                // like a shorter result to the caller.
                LogHelper.WriteLog(typeof(AttributeValueHelper).Name,ex.Message,ex,LogType.Error);
            }
            
            return attributeValueModel;
        }
        /// <summary>
        /// 重新排序物理型号数据
        /// </summary>
        /// <param name="vals"></param>
        /// <returns></returns>
        public static List<SingleSelectValModel> ToSort(List<SingleSelectValModel> vals)
        {
            // A value counts as numeric when its first character is a digit; an empty string gives
            // the null character here and so goes with the text values.
            var startNum = vals.Where(x => Char.IsDigit(x.SingleSelectVal.FirstOrDefault()));
            var startText = vals.Where(x => !Char.IsDigit(x.SingleSelectVal.FirstOrDefault()));
            var sortedVals = new List<SingleSelectValModel>();
            // Numeric values are ordered by their first run of digits only, so "2B", "10A", "100"
            // sort as 2B, 10A, 100, while "1.5" and "1.2" both key on 1; OrderBy is stable, so
            // such ties keep their input order.
            sortedVals.AddRange(startNum.OrderBy(x=>double.Parse(Regex.Match(x.SingleSelectVal,@"\d+").Value)).ToList());
            // Text values follow the default string comparer, which is culture-sensitive, and all
            // come after the numeric ones.
            sortedVals.AddRange(startText.OrderBy(x=>x.SingleSelectVal).ToList());
            return sortedVals;
        }

        /// <summary>
        /// 获取可选属性和符合规则的订货型号数据
        /// </summary>
        /// <param name="changeValDic"></param>
        /// <returns></returns>
        public static (List<SeProductCodeAttributeBM>, List<CodePatterLineVO>) AnalyData(Dictionary<string, string> changeValDic)
        {
            // Works on a copy, so the cached pattern list itself is never reassigned.
            var codePatterLineVOs= Cache.ProductSelectionRes.codePatterLineVOList.ToList();
            List<SeProductCodeAttributeBM> seProductCodeAttributes = new List<SeProductCodeAttributeBM>();
            try
            {
                // Each chosen value narrows the list left by the earlier ones, so the result holds
                // only patterns matching every recognised key, whatever the key order.
                foreach (var item in changeValDic)
                {
                    var changeCodePatterLineVOs = new List<CodePatterLineVO>();
                    //判断订货系列是否符合变更数据规则
                    var curProductCodeAttribute = Cache.ProductSelectionRes.productCodeAttributeList.FirstOrDefault(x => x.attributeMark == item.Key);
                    // Keys with no matching attribute in the cache are skipped and do not narrow
                    // the list.
                    if (curProductCodeAttribute != null)
                    {
                        // The attribute's type field is converted to an int and cast to the enum,
                        // and that one type picks the matching rule for every pattern below.
                        AttributeValueType attributeValueType = (AttributeValueType)(Convert.ToInt32(curProductCodeAttribute.type));
                        //判断订货系列是否符合变更数据规则
                        foreach (var codePatterLineVO in codePatterLineVOs)
                        {
                            var curCodepatterAttribute = codePatterLineVO.attributeValueList.FirstOrDefault(x => x.attributeMark == item.Key);
                            // A pattern that lacks this attribute is never added to
                            // changeCodePatterLineVOs, so it drops out.
                            if (curCodepatterAttribute != null)
                            {
                                switch (attributeValueType)
                                {
                                    case AttributeValueType.Range:
                                        // Running the pattern's single string through AnalySisVal
                                        // yields its span and outside specifics; a blank string
                                        // gives null and drops the pattern. Example: pattern
                                        // "380~600/16" keeps value "400" and drops "100".
                                        var attributeValueModel = AnalySisVal(attributeValueType, new List<string> { curCodepatterAttribute.value });
                                        if (attributeValueModel != null&& curCodepatterAttribute.attributeMark==item.Key)
                                        {
                                            // Here the range check is inclusive at both ends. A
                                            // non-numeric item.Value throws and is logged, and the
                                            // lists built up to that point are returned.
                                            if (attributeValueModel.RangeModel.MaxNum >= Convert.ToDouble(item.Value) && attributeValueModel.RangeModel.MinNum <= Convert.ToDouble(item.Value) || attributeValueModel.RangeModel.SpecificValues.Where(x => x == Convert.ToDouble(item.Value)).Count() > 0)
                                            {
                                                changeCodePatterLineVOs.Add(codePatterLineVO);
                                            }
                                        }
                                        
                                        break;
                                    case AttributeValueType.Single:
                                        // Matches only when the chosen value equals one option
                                        // exactly; a blank pattern string yields the " " option,
                                        // so it matches a chosen " ".
                                        var singleValueModel = AnalySisVal(attributeValueType, new List<string> { curCodepatterAttribute.value });
                                        if (singleValueModel != null && curCodepatterAttribute.attributeMark == item.Key)
                                        {
                                            if (singleValueModel.SingleSelectVals.Where(x => x.SingleSelectVal == item.Value).Count() > 0)
                                            {
                                                changeCodePatterLineVOs.Add(codePatterLineVO);
                                            }
                                        }

                                        break;
                                    default:
                                        // Other types need the pattern string and the chosen value
                                        // to be identical.
                                        if (curCodepatterAttribute.attributeMark == item.Key && curCodepatterAttribute.value == item.Value)
                                        {                                           
                                            changeCodePatterLineVOs.Add(codePatterLineVO);
                                        }
                                        break;
                                }
                            }
                        }
                        codePatterLineVOs = changeCodePatterLineVOs;
                    }
                }

                // Rebuilds the option set for each attribute from the surviving patterns only.
                // This is how the remaining choices are worked out.
                foreach (var item in Cache.ProductSelectionRes.productCodeAttributeList)
                {
                    //对型号规则进行属性分组
                    var filterVals = codePatterLineVOs.Select(x => x.attributeValueList.FirstOrDefault(a => a.attributeMark == item.attributeMark)).Where(a => a != null).Select(x => x.value).Distinct().ToList();

                    AttributeValueType attributeValueType = (AttributeValueType)(Convert.ToInt32(item.type));
                    // An attribute is left out when every surviving value is blank, or when no
                    // surviving pattern carries it at all.
                    if (filterVals.Where(x => string.IsNullOrWhiteSpace(x)).Count() < filterVals.Count)
                    {
                        // All surviving strings are merged at once, so range strings "1~5/1" and
                        // "10~20/1" become one option "[1~20]/1", and blank strings among them
                        // become the " " option for Single types.
                        var attributeValueModel = AnalySisVal(attributeValueType, filterVals);
                      // Fields are copied into a new object in the cache's attribute order, so the
                      // cached attributes never receive the computed AttributeValueModel.
                      seProductCodeAttributes.Add(new SeProductCodeAttributeBM { attributeMark = item.attributeMark, 
                            productCodeIdList= item.productCodeIdList,
                            additionalAttributeGroup= item.additionalAttributeGroup,
                            name= item.name,
                            displayName= item.displayName,
                            unit= item.unit,
                            sort= item.sort,
                            modelSort= item.modelSort,
                            type= item.type,
                            isWithAttribute= item.isWithAttribute,
                            isModelAttrbute= item.isModelAttrbute,
                            isShow= item.isShow,
                            isAdditional= item.isAdditional,
                            isReplace= item.isReplace,
                            stepValue= item.stepValue,
                            remarks= item.remarks,
                            attributeId= item.attributeId,
                            AttributeValueModel=attributeValueModel,
                            isBuilderAttribute= item.isBuilderAttribute
                        });
                    }
                }
            }
            catch (Exception ex)
            {

                LogHelper.WriteLog(typeof(AttributeValueHelper).Name, "AnalyData:" + ex.Message, ex, LogType.Error);
            }

            // After a caught error both lists are returned as they stood: the patterns narrowed up
            // to the failing key, and the attributes built so far.
            return (seProductCodeAttributes, codePatterLineVOs);
        }


        /// <summary>
        /// Has no effect for any input, since the guarded block holds no statements.
        /// </summary>
        public static void AnalyData(SearchData searchData)
        {
            if (searchData != null && !string.IsNullOrWhiteSpace(searchData.codeName))
            {
            }
        }
    }
}
