/*
 * Checks the expression helper's two entry points: arithmetic comes back as text and comparisons
 * as a bool, while bad input gives a default instead of an exception.
 */
using sw_fa_prod_selector_online.Common.Extend;
using Xunit;

namespace Tests
{
    public class MathevalHelperTests
    {
        [Fact]
        public void EvaluatesNumbersAndConditions()
        {
            Assert.Equal("3", MathevalHelper.MathEvalRetStr("1+2"));
            Assert.True(MathevalHelper.MathEvalRetBool("2>1"));
            Assert.False(MathevalHelper.MathEvalRetBool("1>2"));
        }

        [Fact]
        public void EmptyBrokenOrNonBooleanExpressionGivesDefault()
        {
            Assert.Equal("", MathevalHelper.MathEvalRetStr(""));
            Assert.Equal("", MathevalHelper.MathEvalRetStr("1+*"));
            Assert.False(MathevalHelper.MathEvalRetBool("   "));
            Assert.False(MathevalHelper.MathEvalRetBool("(2>"));
            // Even a valid expression that yields a number rather than a truth value reads as
            // false.
            Assert.False(MathevalHelper.MathEvalRetBool("4*5"));
        }
    }
}
