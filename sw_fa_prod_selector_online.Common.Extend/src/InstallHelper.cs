/*
 * Registers or unregisters the add-in DLL with SolidWorks by running RegAsm, found under
 * Windows\Microsoft.NET\Framework64. For install, CheckInstall first has ChekReg delete any HKLM
 * AddIns subkeys whose Title equals "sw-fa-prod-selector-online/" plus Cache.Mark, along with
 * their same-named HKCU AddInsStartup entries. Install then runs RegAsm /codebase. For uninstall,
 * CheckInstall scans the AddIns subkeys for that title and runs RegAsm /unregister only on a
 * match. Each result is a (bool, string) pair whose string is a form name, an empty string, or
 * RegAsm output or an error message.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using sw_fa_prod_selector_online.Model.Enumable;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace sw_fa_prod_selector_online.Common.Extend {
    public class InstallHelper {

        /// <summary>
        /// 安装微件，参数：安装状态
        /// return 是否打开安装完成提示页面，检查信息， true:安装完成页,false 报错于提示信息，info 提示信息
        /// </summary>
        /// <param name="installStatus"></param>
        /// <returns></returns>
        public static (bool success, string info) CheckInstall(bool installStatus, string startPath) {
            try {
                // Example: Mark "X" gives Title "sw-fa-prod-selector-online/X", the value matched
                // in the registry, while the DLL name built below,
                // "sw-fa-prod-selector-onlineX.dll", has no slash.
                var title = "sw-fa-prod-selector-online/" + Cache.Mark;
                if (installStatus) //安装
                {
                    // ChekReg fails only when the AddIns key is missing or a delete throws, and
                    // then RegAsm is never run and the failure form is returned.
                    if (ChekReg("SOFTWARE\\SolidWorks\\AddIns", title).Item1) {
                        var result = Install(startPath, "sw-fa-prod-selector-online" + Cache.Mark + ".dll");
                        return (result.Item1, result.Item2);
                    }
                    return (false, "InstallationFailForm");
                }
                //卸载
                var rk = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32).OpenSubKey("SOFTWARE\\SolidWorks\\AddIns");
                if (rk != null) {
                    var isInstalled = false;
                    // Title alone decides whether this add-in counts as installed; a match on any
                    // subkey is enough.
                    foreach (var itemKeyName in rk.GetSubKeyNames()) {
                        // Another add-in's subkey may have no Title value; it is not this one.
                        if (rk.OpenSubKey(itemKeyName).GetValue("Title")?.ToString() == title) {
                            isInstalled = true;
                        }
                    }
                    rk.Close();
                    if (isInstalled) {
                        var rs = Uninstall(startPath, "sw-fa-prod-selector-online" + Cache.Mark + ".dll");
                        return (rs.Item1, rs.Item2);
                    }
                    LogHelper.WriteLog("InstallHelper", "未找到安装，跳转到卸载成功");
                    // Nothing was registered, so RegAsm is skipped; Item1 is false and info names
                    // the completion form rather than the failure form.
                    return (false, "InstallationCompleteForm");
                }
                //未安装sw或获取不到路径
                LogHelper.WriteLog("InstallHelper", "未找到SW，跳转到卸载成功");
                return (false, "InstallationCompleteForm");

            } catch (System.Exception ex) {
                LogHelper.WriteLog("InstallHelper", "CheckInstall:" + ex.Message, ex);
                return (false, "InstallationFailForm");
            }
        }

        /// <summary>
        /// 安装
        /// </summary>
        private static (bool, string) Install(string startPath, string pathName) {
            // Success needs RegAsm's exit code 0, after which an install statistic is logged. If
            // LocateRegAsm returned null, Start throws and the catch below returns that message.
            try {
                using Process p = new Process();
                p.StartInfo.FileName = LocateRegAsm();
                // /codebase puts the DLL's file location into the registration, so it loads from
                // startPath; the quotes keep a path with spaces as one argument.
                p.StartInfo.Arguments = $"/codebase \"{startPath + "\\" + pathName}\"";
                p.StartInfo.Verb = "runas";
                p.StartInfo.RedirectStandardInput = true;
                p.StartInfo.RedirectStandardOutput = true;
                p.StartInfo.UseShellExecute = false;
                p.StartInfo.CreateNoWindow = true;
                p.Start();
                // Output is read to the end before WaitForExit so the child cannot block on a full
                // pipe while this thread waits; it becomes the error text on a non-zero exit.
                var output = p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                if (p.ExitCode == 0) {
                    try {
                        InstallStatistics();
                    } catch (Exception loadEx) {
                        LogHelper.WriteLog("InstallHelper", loadEx.Message, loadEx);
                        return (false, loadEx.Message);
                    }
                    return (true, string.Empty);
                }
                LogHelper.WriteLog("InstallHelper", output);
                return (false, output);
            } catch (Exception ex) {
                LogHelper.WriteLog("InstallHelper", $"绑定注册表失败：" + ex.Message, ex);
                return (false, ex.Message);
            }
        }

        /// <summary>
        /// 卸载
        /// </summary>
        private static (bool, string) Uninstall(string startPath, string pathName) {
            using Process p = new Process();
            // Same process setup as Install but with /unregister; a null RegAsm path or a start
            // failure throws out to CheckInstall's catch.
            p.StartInfo.FileName = LocateRegAsm();
            p.StartInfo.Arguments = $"/unregister \"{startPath + "\\" + pathName}\"";
            p.StartInfo.Verb = "runas";
            p.StartInfo.RedirectStandardInput = true;
            p.StartInfo.RedirectStandardOutput = true;
            p.StartInfo.UseShellExecute = false;
            p.StartInfo.CreateNoWindow = true;
            p.Start();
            var output = p.StandardOutput.ReadToEnd();
            p.WaitForExit();
            if (p.ExitCode == 0) {
                return (true, string.Empty);
            }
            LogHelper.WriteLog("InstallHelper", output);
            return (false, output);
        }

        /// <summary>
        /// 安装统计
        /// </summary>
        public static void InstallStatistics() {
            try {
                // LogType.AppOpen makes LogHelper write only the local file, without the server
                // upload done for Error entries.
                LogHelper.WriteLog("InstallationOptionsForm", "安装:" + Cache.UserId, logtype: LogType.AppOpen);
            } catch (System.Exception ex) {
                LogHelper.WriteLog("InstallationOptionsForm", "统计安装Error：" + ex.Message, ex);
            }
        }

        /// <summary>
        /// 如果注册表项存在则移除注册表项
        /// </summary>
        /// <param name="path">注册表键路径</param>
        /// <param name="name">名称</param>
        /// <returns></returns>
        public static (bool, string) ChekReg(string path, string name) {
            // Names of deleted HKLM subkeys, reused to remove the matching HKCU startup entries
            // and shown as JSON in the failure log.
            List<string> keys = new List<string>();
            try {
                // The view follows OS bitness, so on 64-bit Windows the 64-bit AddIns key is read,
                // not the redirected 32-bit one.
                using var key = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
                using var skey = RegistryKey.OpenBaseKey(RegistryHive.CurrentUser, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
                using var rk = key.OpenSubKey(path);
                if (rk == null) {
                    LogHelper.WriteLog("InstallHelper", $"未检测到SolidWorks注册表信息:{path}");
                    return (false, "未检测到SolidWorks注册表信息，请检查是否正确安装SolidWorks软件");
                }
                // 删插件代码
                foreach (var itemKeyName in rk.GetSubKeyNames()) {
                    //获取此补充插件是否存在
                    using var itemKey = rk.OpenSubKey(itemKeyName);
                    if (itemKey.GetValue("Title")?.ToString() == name)
                    {
                        keys.Add(itemKeyName);
                        // The delete path is fixed rather than built from the path argument;
                        // registry names ignore case, so Addins and AddIns are the same key.
                        // DeleteSubKey throws if the subkey has children or HKLM is not writable,
                        // which leads to the catch.
                        var regPath = $"SOFTWARE\\SolidWorks\\Addins\\{itemKeyName}";
                        key.DeleteSubKey(regPath);
                    }
                }
                rk.Close();
                // 删启动代码
                using var srk = skey.OpenSubKey("SOFTWARE\\SolidWorks\\AddInsStartup");
                if (srk != null) {
                    foreach (var itemKeyName in srk.GetSubKeyNames()) {
                        // Example: if AddIns\{A} was deleted above, HKCU AddInsStartup\{A} is
                        // removed too, and other startup entries stay.
                        if (keys.FirstOrDefault(x => x == itemKeyName) != null) {
                            var sregPath = $"SOFTWARE\\SolidWorks\\AddInsStartup\\{itemKeyName}";
                            Registry.CurrentUser.DeleteSubKey(sregPath);
                        }
                    }
                    skey.Close();
                }
            } catch (System.Exception ex) {
                LogHelper.WriteLog("InstallHelper", $"删除注册表信息失败-{JsonConvert.SerializeObject(keys)}：" + ex.Message, ex);
                return (false, "删除注册表信息失败");
            }
            // Also reached when nothing matched: nothing to remove counts as success.
            return (true, string.Empty);
        }

        private static string mRegAsmFilename = "RegAsm.exe";
        private static string mRegAsmWindowsPath = Path.Combine("Microsoft.NET", "Framework64");
        private static string LocateRegAsm() {
            var results = new List<string>();
            FindByFilename(Path.GetFullPath(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Windows), InstallHelper.mRegAsmWindowsPath)), null, mRegAsmFilename, results);
            // With several copies, the last match added wins; a folder's own files are added
            // before those of its subfolders.
            if (results?.Count > 0) {
                return results.Last();
            }
            LogHelper.WriteLog("InstallHelper", "无法获取注册表位置,安装失败");
            return null;
        }
        /// <summary>
        /// Depth-first search adding every file named filename, ignoring case, to the shared
        /// results list. pathContains filters only the first level of subfolders because recursion
        /// passes null. A folder that cannot be listed is skipped by the empty catches and does not
        /// stop the search.
        /// </summary>
        private static void FindByFilename(string path, string pathContains, string filename, List<string> results = null) {
            if (results == null) {
                results = new List<string>();
            }
            try {
                var files = Directory.EnumerateFiles(path)?.Where(f => { return String.Equals(Path.GetFileName(f), filename, StringComparison.InvariantCultureIgnoreCase); })?.ToList();
                if (files?.Count > 0) {
                    results.AddRange(files);
                }
            } catch {
            }
            try {
                if (pathContains != null) {
                    pathContains = pathContains.ToLower();
                }
                var directories = Directory.EnumerateDirectories(path)?.Where(f => { return string.IsNullOrEmpty(pathContains) || f.ToLower().Contains(pathContains); })?.ToList();
                directories?.ForEach(dir => {
                    FindByFilename(dir, null, filename, results);
                });
            } catch {
            }
        }
    }
}
