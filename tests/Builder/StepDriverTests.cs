/*
 * Runs rebuild and check missions on the sample part and assembly to pin down the step-driver
 * rules. These cover how keyConfig and config steps name the active configuration and how an
 * assembly check reports part-level and sub-model steps. They also cover how visibility, variable
 * and thread-dimension steps act on a rebuilt part.
 */
using AlnoTo;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;
using Tests.Service;
using Xunit;

namespace Tests.Builder
{
    /// <summary>Rules of the step drivers (SwParamsDriver, SwDefaultStepDriver) that the missions rest on.</summary>
    [Collection("Service")]
    public class StepDriverTests : BuilderTestBase
    {
        public StepDriverTests(ServiceFixture service) : base(service)
        {
        }

        /// <summary>
        /// Rebuilds the sample part as SLDPRT, with the given steps as one group, and returns the
        /// result JSON.
        /// </summary>
        private JObject RebuildPart(out ModelBuildResult res, params object[] steps) => Run(new
        {
            type = "rebuild", fileName = "part.SLDPRT", requestId = NewId(), requestType = "SLDPRT", ossUrl = Stored("part.SLDPRT"), @params = Steps(steps),
        }, out res);

        [Theory]
        [InlineData("大", "X", "默认", "配置不存在(大-X);")]
        [InlineData("", "大", "大", "")]
        public void Configuration_IsNamedKeyConfigThenConfigValues(string keyConfig, string config, string shown, string msg)
        {
            // The keyConfig step goes before the config step. With keyConfig 大 and config X the
            // builder looks for 大-X, which does not exist, so the model stays on 默认 with a
            // Warning, while config 大 alone selects 大.
            var steps = new List<object> { Step("config", "", config) };
            if (keyConfig != "") steps.Insert(0, Step("keyConfig", "", keyConfig));
            JObject result = RebuildPart(out ModelBuildResult res, steps.ToArray());
            Assert.Equal(msg == "" ? ModelBuildResult.Success : ModelBuildResult.Warning, res);
            Assert.Equal(msg, (string)result["msg"]);
            var model = JObject.Parse(Fetch((string)result["targetFilePath"]));
            Assert.Equal(shown, (string)model["activeConfiguration"]);
        }

        [Fact]
        public void Check_OnAnAssembly_PartStepsAreUnavailableAndSubModelsReportTheirOwnSteps()
        {
            JObject result = Run(new
            {
                type = "check", fileName = "assembly.SLDASM", requestId = NewId(), sourceFilePath = Stored("assembly.SLDASM"),
                @params = Steps(Step("var", "长度", 1, "a1"),
                    new { driveType = "subModel", interfaceName = "底板", name = "底板", model_interface_id = "a2", @params = Steps(Step("var", "长度", 1, "b1"), Step("var", "无", 1, "b2")) },
                    new { driveType = "subModel", interfaceName = "盖板", name = "盖板", model_interface_id = "a3", @params = Steps(Step("dim", "D1@草图1", 1, "c1")) },
                    new { driveType = "subModel", interfaceName = "无此件", name = "无此件", model_interface_id = "a4", @params = Steps() }),
            }, out ModelBuildResult res);
            Assert.Equal(ModelBuildResult.Success, res);
            var checks = result["checkResult"];
            // A var step placed directly on the assembly is unavailable there. 底板 fails because b2
            // names a missing variable, and its message carries 1.2, the position of that step. 盖板
            // passes, and 无此件 is not a component.
            Assert.Equal(new[] { false, false, true, false }, checks.Select(c => (bool)c["status"]));
            Assert.Equal(new[] { "var属性不可用", "1.2.[无]-变量不存在(无).;", "", "子模型不存在." }, checks.Select(c => (string)c["msg"]).ToArray());
            // Each sub-model's own step results are nested under subModel.
            Assert.Equal(new[] { true, false }, checks[1]["subModel"].Select(c => (bool)c["status"]));
            Assert.Equal(new[] { "c1" }, checks[2]["subModel"].Select(c => (string)c["id"]));
        }

        [Fact]
        public void Rebuild_SuppressedSketchKeptEquationRewrittenThreadDimensionSkipped()
        {
            // The second visiable step, marked checkExtraction, does not undo the first, so 草图2
            // stays suppressed. A var step named after a dimension rewrites that dimension's
            // equation to 30. The dim step on 装饰螺纹线1 is ignored, which leaves that dimension at
            // 0.006.
            JObject result = RebuildPart(out ModelBuildResult res,
                Step("visiable", "草图2", 0),
                new { driveType = "visiable", interfaceName = "草图2", name = "草图2", value = 1, checkExtraction = "1" },
                Step("var", "D2@草图1", 30),
                Step("dim", "D1@装饰螺纹线1", 99));
            Assert.Equal(ModelBuildResult.Success, res);
            var model = JObject.Parse(Fetch((string)result["targetFilePath"]));
            Assert.True((bool)Feature(model, "草图2")["suppressed"]);
            Assert.Equal(0.03, Dim(model, "D2@草图1"), 6);
            // No step touches D1@草图1, so it keeps 0.05.
            Assert.Equal(0.05, Dim(model, "D1@草图1"), 6);
            Assert.Equal(0.006, Dim(model, "D1@装饰螺纹线1"), 6);
            Assert.Contains("\"D2@草图1\"=30", model["configurations"][0]["equations"].Select(e => (string)e["text"]));
        }
    }
}
