/*
 * Tests AttributeValueHelper. It parses value strings shaped "specific values, min~max/step",
 * merges several of them into one model, orders select lists and checks a value against each
 * attribute type. It also covers AnalyData, which narrows the code patterns in the static
 * Cache.ProductSelectionRes to the chosen values and recomputes each attribute's remaining values
 * from the patterns left.
 */
using System.Collections.Generic;
using System.Linq;
using sw_fa_prod_selector_online.Common.Extend;
using sw_fa_prod_selector_online.Model.APIRes;
using sw_fa_prod_selector_online.Model.Enumable;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The selection rules: how attribute values are parsed, merged and narrowed to order codes.
    /// </summary>
    public class AttributeValueHelperTests
    {
        [Fact]
        public void RangeParsesSpecificValuesSpanAndStep()
        {
            // Values before the "~" span are kept as specific values, and the number after "/" is
            // the step, which is null when "/" is absent.
            var range = AttributeValueHelper.GetRangeVal("16,25,40~600/1");
            Assert.Equal(new List<double> { 16, 25 }, range.SpecificValues);
            Assert.Equal(40, range.MinNum);
            Assert.Equal(600, range.MaxNum);
            Assert.Equal(1, range.StepUpValue);
            Assert.Null(AttributeValueHelper.GetRangeVal("380~600").StepUpValue);
        }

        [Fact]
        public void RangesMergeIntoOneSpanKeepingOutsideValues()
        {
            // The merged span runs from the lowest minimum, 100, to the highest maximum, 600. The
            // values 30, 75, 16 and 700 lie outside it and stay in input order, and the shared
            // step 16 survives.
            var merged = AttributeValueHelper.AnalySisVal(AttributeValueType.Range, new List<string> { "30,75,380~600/16", "16,700,100~150/16" });
            Assert.Equal(100, merged.RangeModel.MinNum);
            Assert.Equal(600, merged.RangeModel.MaxNum);
            Assert.Equal("[100~600],30,75,16,700/16", merged.ValStr);
            Assert.Equal(16, merged.RangeModel.StepUpValue);

            // When the steps differ, 1 and 2 here, the merged span has no step and no "/" suffix.
            var twoSteps = AttributeValueHelper.AnalySisVal(AttributeValueType.Range, new List<string> { "1~5/1", "10~20/2" });
            Assert.Equal("[1~20]", twoSteps.ValStr);
            Assert.Null(twoSteps.RangeModel.StepUpValue);
        }

        [Fact]
        public void SelectListsPutBlankFirstThenNumbersThenNames()
        {
            // The empty string puts a blank entry first and duplicates collapse. Numbers sort by
            // value ahead of names, and ValStr leaves out the blank.
            var model = AttributeValueHelper.AnalySisVal(AttributeValueType.Single, new List<string> { "", "B,10", "A,2,B" });
            Assert.Equal(new[] { " ", "2", "10", "A", "B" }, model.SingleSelectVals.Select(x => x.SingleSelectVal));
            Assert.Equal("2,10,A,B", model.ValStr);

            // Names sort as plain strings, so M12 comes before M3.
            var sorted = AttributeValueHelper.ToSort(AttributeValueHelper.GetSingleValList("M12,100,C,9,M3"));
            Assert.Equal(new[] { "9", "100", "C", "M12", "M3" }, sorted.Select(x => x.SingleSelectVal));
        }

        [Fact]
        public void CheckValFollowsEachType()
        {
            // 40 is the lower bound, 41 lies one step above it, 25 is a specific value and 601
            // exceeds the maximum. An input box accepts anything, even with an empty definition.
            Assert.True(AttributeValueHelper.CheckVal(AttributeValueType.Range, "16,25,40~600/1", "40"));
            Assert.True(AttributeValueHelper.CheckVal(AttributeValueType.Range, "16,25,40~600/1", "41"));
            Assert.True(AttributeValueHelper.CheckVal(AttributeValueType.Range, "16,25,40~600/1", "25"));
            Assert.False(AttributeValueHelper.CheckVal(AttributeValueType.Range, "16,25,40~600/1", "601"));
            Assert.True(AttributeValueHelper.CheckVal(AttributeValueType.InputBox, "", "anything"));
            Assert.True(AttributeValueHelper.CheckVal(AttributeValueType.Single, "A,B", "B"));
            Assert.False(AttributeValueHelper.CheckVal(AttributeValueType.Single, "A,B", "C"));
            Assert.True(AttributeValueHelper.CheckVal(AttributeValueType.Specific, "X", "X"));
            Assert.False(AttributeValueHelper.CheckVal(AttributeValueType.Specific, "X", "Y"));
        }

        /// <summary>
        /// The values for marks L, M and N are set in that order.
        /// </summary>
        private static CodePatterLineVO Pattern(string code, string stroke, string material, string note)
        {
            return new CodePatterLineVO
            {
                codeName = code,
                attributeValueList = new[]
                {
                    new AttributeValueRes { attributeMark = "L", value = stroke },
                    new AttributeValueRes { attributeMark = "M", value = material },
                    new AttributeValueRes { attributeMark = "N", value = note },
                }
            };
        }

        [Fact]
        public void ChoicesNarrowTheCodePatternsAndTheRemainingValues()
        {
            // AnalyData reads the patterns and the attribute definitions from this static cache,
            // so it is set before any call.
            Cache.ProductSelectionRes = new ProductSelectionRes
            {
                productCodeAttributeList = new[]
                {
                    new ProductCodeAttributeRes { attributeMark = "L", name = "Stroke", type = "2" },
                    new ProductCodeAttributeRes { attributeMark = "M", name = "Material", type = "5" },
                    new ProductCodeAttributeRes { attributeMark = "N", name = "Note", type = "6" },
                },
                codePatterLineVOList = new[]
                {
                    Pattern("SHAFT-A", "16,25,40~600/1", "SUS304,S45C", ""),
                    Pattern("SHAFT-B", "700~900/10", "SUS304", ""),
                    Pattern("SHAFT-C", "100~300/1", "SUJ2", "note"),
                }
            };

            // 200 lies inside SHAFT-A's 40~600 and SHAFT-C's 100~300 but not inside SHAFT-B's
            // 700~900. N remains because SHAFT-C has a note.
            var (attributes, patterns) = AttributeValueHelper.AnalyData(new Dictionary<string, string> { { "L", "200" } });
            Assert.Equal(new[] { "SHAFT-A", "SHAFT-C" }, patterns.Select(x => x.codeName));
            Assert.Equal("S45C,SUJ2,SUS304", attributes.Single(x => x.attributeMark == "M").AttributeValueModel.ValStr);
            Assert.Contains(attributes, x => x.attributeMark == "N");

            (attributes, patterns) = AttributeValueHelper.AnalyData(new Dictionary<string, string> { { "L", "200" }, { "M", "S45C" } });
            // Only SHAFT-A is left, so L is recomputed from it alone, and N, which is empty there,
            // is no longer offered.
            Assert.Equal("SHAFT-A", Assert.Single(patterns).codeName);
            Assert.Equal("[40~600],16,25/1", attributes.Single(x => x.attributeMark == "L").AttributeValueModel.ValStr);
            Assert.DoesNotContain(attributes, x => x.attributeMark == "N");

            (attributes, patterns) = AttributeValueHelper.AnalyData(new Dictionary<string, string> { { "L", "650" } });
            // 650 falls between 600 and 700, so no pattern matches and nothing is left to offer.
            Assert.Empty(patterns);
            Assert.Empty(attributes);
        }
    }
}
