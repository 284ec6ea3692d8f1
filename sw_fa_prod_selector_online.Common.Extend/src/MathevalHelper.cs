/*
 * Evaluates text expressions with org.matheval's Expression as either a string or a bool. Blank
 * input gives "" or false without evaluation. An evaluation error is logged as Error, so LogHelper
 * also uploads it, and the caller still gets "" or false.
 */
using org.matheval;
using sw_fa_prod_selector_online.Model.Enumable;
using System;

namespace sw_fa_prod_selector_online.Common.Extend {
    public class MathevalHelper {
        /// <summary>
        /// 字符串表达式转换为string结果
        /// </summary>
        /// <param name="str">为空或不是表达式则返回""</param>
        public static string MathEvalRetStr(string str) {
            string resultstr = string.Empty;
            if (!string.IsNullOrWhiteSpace(str)) {
                try {
                    org.matheval.Expression expression = new Expression(str);
                    // Eval<string> converts whatever the expression yields; an expression that
                    // cannot be parsed or converted throws and lands in the catch.
                    resultstr = expression.Eval<string>();
                } catch (Exception ex) {
                    LogHelper.WriteLog("MathevalHelper", ex.Message, ex);
                }
            }
            return resultstr;
        }
        /// <summary>
        /// 字符串表达式转换为bool结果
        /// </summary>
        /// <param name="str">为空或不是表达式则返回false</param>
        public static bool MathEvalRetBool(string str) {
            bool result = false;
            if (!string.IsNullOrWhiteSpace(str)) {
                try {
                    org.matheval.Expression expression = new Expression(str);
                    result = expression.Eval<bool>();
                } catch (Exception ex) {
                    LogHelper.WriteLog("MathevalHelper", ex.Message, ex);
                }
            }
            return result;
        }
    }
}
