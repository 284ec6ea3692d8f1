/*
 * Exercises the model cache business class against its store and the folders beside the program:
 * row create, find, update and delete; age-based removal of cached model files together with their
 * rows; and the start-up cleanup of temporary folders and old preview images. Paths are built from
 * ProgramPath plus the folder enum's ToString names, so the tests look where the code under test
 * writes and deletes.
 */
using System;
using System.IO;
using sw_fa_prod_selector_online.BLL.Builder;
using sw_fa_prod_selector_online.Common.Extend;
using sw_fa_prod_selector_online.Model.Enumable;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The add-in's local state: the SQLite model cache, the shipped plug base and publish record,
    /// and the cache folders beside the program.
    /// </summary>
    public class LocalDataTests
    {
        /// <summary>
        /// Resolved once for the class; every folder and file these tests create or check is
        /// combined under it.
        /// </summary>
        private static readonly string ProgramPath = new ProgramPathHelper().GetProgramPath();

        [Fact]
        public void ModelCacheRowsAreCreatedFoundUpdatedAndDeleted()
        {
            var bll = new BuModelCacheBLL();
            // Clears rows left by other tests or earlier runs, so they cannot answer the lookups
            // below.
            bll.DelteAll();
            Assert.True(bll.Create("shaft.SLDPRT", "oss-1", @"C:\cache\shaft.SLDPRT", "key-1"));
            var row = bll.GetByRequestKey("key-1");
            Assert.Equal("shaft.SLDPRT", row.ModelName);
            // Comparing Ids shows that lookup by model name, by storage id and by request key all
            // reach the same row.
            Assert.Equal(row.Id, bll.Get("shaft.SLDPRT").Id);
            Assert.Equal(row.Id, bll.GetByOssId("oss-1").Id);

            Assert.True(bll.Update(row.Id, "shaft2.SLDPRT", "oss-2", @"C:\cache\shaft2.SLDPRT", "key-2"));
            // Update rewrites the key columns in place: afterwards the old request key finds
            // nothing and gives null rather than throwing.
            Assert.Null(bll.GetByRequestKey("key-1"));
            Assert.Equal("oss-2", bll.GetByRequestKey("key-2").OssId);

            Assert.True(bll.Delete(row.Id));
            Assert.Null(bll.GetByOssId("oss-2"));
            // A row is added without checking, so DelteAll's true result and the null lookup after
            // it are tested against a non-empty table.
            bll.Create("a", "oss-a", "a", "key-a");
            Assert.True(bll.DelteAll());
            Assert.Null(bll.Get("a"));
        }

        [Fact]
        public void OldModelsAndTheirRowsAreDeletedNewOnesKept()
        {
            var bll = new BuModelCacheBLL();
            bll.DelteAll();
            var folder = Path.Combine(ProgramPath, ModelFloderType.模型缓存文件夹.ToString());
            Directory.CreateDirectory(folder);
            var oldFile = Path.Combine(folder, "old.SLDPRT");
            var newFile = Path.Combine(folder, "new.SLDPRT");
            File.WriteAllText(oldFile, "old");
            File.WriteAllText(newFile, "new");
            // Age is taken from the last write time: ten days back puts old.SLDPRT past the
            // seven-day limit below without waiting.
            File.SetLastWriteTime(oldFile, DateTime.Now.AddDays(-10));
            bll.Create("new", "oss-new", newFile, "key-new");

            // With 7 days, old.SLDPRT at ten days is removed, while new.SLDPRT, written moments
            // ago, stays along with the row that points at it.
            Assert.True(bll.DelteModel(7));
            Assert.False(File.Exists(oldFile));
            Assert.True(File.Exists(newFile));
            Assert.NotNull(bll.GetByRequestKey("key-new"));

            // With 0 days even the fresh file counts as old, so its row is removed as well.
            bll.DelteModel(0);
            Assert.Null(bll.GetByRequestKey("key-new"));
        }

        [Fact]
        public void StartUpCleanupRemovesTemporaryFoldersAndOldPreviews()
        {
            foreach (var type in new[] { ModelFloderType.模型插件, ModelFloderType.临时模型文件夹, ModelFloderType.语音文件夹 })
            {
                // A subfolder makes each folder non-empty, so the assertions below show that the
                // cleanup removes folders with their contents.
                Directory.CreateDirectory(Path.Combine(ProgramPath, type.ToString(), "sub"));
            }
            var preview = Path.Combine(ProgramPath, ModelFloderType.Model.ToString());
            Directory.CreateDirectory(preview);
            File.WriteAllText(Path.Combine(preview, "old.png"), "");
            File.SetLastWriteTime(Path.Combine(preview, "old.png"), DateTime.Now.AddDays(-5));
            File.WriteAllText(Path.Combine(preview, "new.png"), "");
            // A three-day limit: old.png at five days is past it and new.png is not.
            XmlHelepr.CreatePreViewCache("preViewCache.xml", "preViewCache", "3");

            new BuModelCacheBLL().iniCacheDelete();

            Assert.False(Directory.Exists(Path.Combine(ProgramPath, ModelFloderType.模型插件.ToString())));
            Assert.False(Directory.Exists(Path.Combine(ProgramPath, ModelFloderType.临时模型文件夹.ToString())));
            Assert.False(Directory.Exists(Path.Combine(ProgramPath, ModelFloderType.语音文件夹.ToString())));
            Assert.False(File.Exists(Path.Combine(preview, "old.png")));
            Assert.True(File.Exists(Path.Combine(preview, "new.png")));
        }
    }
}
