/*
 * Drives the program's forms (Register, Project, Login, the main window and others) by filling
 * their controls and clicking their buttons. A Dialogs instance answers each message box they
 * raise and records its text for the asserts. Each test object gets a fresh temporary working
 * directory and a random project name. The project list beside the program is deleted on
 * construction, and Dispose goes back to the old directory and removes the temporary folder, the
 * list and both project folders a test can create. Tests that need a current project write a
 * one-project list first with WriteProjectList.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using FenvoVel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

namespace VLink.Tests
{
    /// <summary>
    /// The main window's own forms, driven through their buttons. The project list (projects.xlsx)
    /// and the project folders are kept beside the program, whatever the working directory: each
    /// test runs in a fresh working directory elsewhere, starts without a list and removes the list
    /// and its folders afterwards.
    /// </summary>
    public class FormTests : IDisposable
    {
        /// <summary>
        /// SetCurrentDirectory changes the whole process, so Dispose returns here before it deletes
        /// mDir, which keeps mDir from being the current directory when it is removed.
        /// </summary>
        private readonly string mOldDir = Directory.GetCurrentDirectory();
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "forms_" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The name is "T" plus the first eight hex digits of a new Guid, for example "T3f9a0c12",
        /// so each test object's project and its folder get a name of their own.
        /// </summary>
        private readonly string mPrjName = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);

        public FormTests()
        {
            Directory.CreateDirectory(mDir);
            Directory.SetCurrentDirectory(mDir);
            // The list sits in Application.StartupPath, not in the working directory, so it
            // survives between tests and must be removed for each test to start without one;
            // File.Delete does nothing when the file is absent.
            File.Delete(ProjectList);
        }

        public void Dispose()
        {
            Directory.SetCurrentDirectory(mOldDir);
            Directory.Delete(mDir, true);
            File.Delete(ProjectList);
            // The name with "B" appended is the second project that two of the tests create, and
            // either folder may be left behind when a test fails partway.
            foreach (string dir in new[] { PrjDir, PrjDir + "B" })
            {
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
        }

        private string PrjDir => Path.Combine(Application.StartupPath, mPrjName);
        private static string ProjectList => Path.Combine(Application.StartupPath, "projects.xlsx");

        private static T Find<T>(Control form, string name) where T : Control
        {
            // Controls.Find searches nested controls too, and the first match is taken; if no
            // control has that name, indexing the empty array throws, so a renamed control fails
            // the test here.
            return (T)form.Controls.Find(name, true)[0];
        }

        private static string[] ListedProjects()
        {
            // The file is opened read-only and closed before the names are returned.
            using (FileStream fs = new FileStream(ProjectList, FileMode.Open, FileAccess.Read))
            {
                ISheet sheet = new XSSFWorkbook(fs).GetSheet("项目");
                // Row 0 is the header, so the names come from rows 1 through LastRowNum; for a
                // header and two projects LastRowNum is 2, and Range(1, 2) reads rows 1 and 2.
                return Enumerable.Range(1, sheet.LastRowNum).Select(i => sheet.GetRow(i).GetCell(0).ToString()).ToArray();
            }
        }

        [Fact]
        public void RegisterRefusesEmptyCompanyAndWrongCodeAndStaysUnregistered()
        {
            // With no rules, each box gets its first button, and Seen keeps the texts in the order
            // the boxes appeared.
            using (Dialogs d = new Dialogs())
            using (Register reg = new Register("0035969EC53F6E7F"))
            {
                reg.Show();
                Find<TextBox>(reg, "reg_company").Text = "";
                Find<TextBox>(reg, "reg_code").Text = "WRONG";
                // The first click has an empty company and a wrong code but must raise only the
                // company message, since exactly one message is expected before the code is filled
                // in.
                Find<Button>(reg, "btnRegister").PerformClick();
                Find<TextBox>(reg, "reg_company").Text = "ACME";
                Find<Button>(reg, "btnRegister").PerformClick();

                // The second click, with the company filled in, reaches the code check, so the
                // code is judged only after the company passes.
                Assert.Equal(new[] { "厂家不能为空。", "无效的注册码。" }, d.Seen);
                // A refused code empties the code box, leaves the form unauthorized and keeps it
                // shown.
                Assert.Equal("", Find<TextBox>(reg, "reg_code").Text);
                Assert.False(reg.IsAuthorized());
                Assert.True(reg.Visible);
            }
        }

        [Fact]
        public void ProjectCreatesAndDeletesButKeepsTheLast()
        {
            // The delete confirmation is answered Yes by its key text, and any other box gets its
            // first button.
            using (Dialogs d = new Dialogs("确定删除", "Yes"))
            using (Project prj = new Project())
            {
                prj.Show();
                Find<TextBox>(prj, "prjName").Text = mPrjName;
                Find<Button>(prj, "btnCreate").PerformClick();
                // A new list starts with the default project ahead of the created one, and
                // creating a project also makes its folder beside the program.
                Assert.Equal(new[] { "默认", mPrjName }, ListedProjects());
                Assert.True(Directory.Exists(PrjDir));

                Find<TextBox>(prj, "prjName").Text = mPrjName;
                // Creating the same name again must be refused with a message and must leave the
                // list as it was.
                Find<Button>(prj, "btnCreate").PerformClick();
                Assert.Equal("创建失败, 请检查项目名称是否重复.", d.Seen.Last());
                Assert.Equal(new[] { "默认", mPrjName }, ListedProjects());

                // Sorted by name, the grid's order is not the list's: the chosen row still goes.
                Find<TextBox>(prj, "prjName").Text = mPrjName + "B";
                Find<Button>(prj, "btnCreate").PerformClick();
                DataGridView list = Find<DataGridView>(prj, "projectList");
                list.Sort(list.Columns[0], System.ComponentModel.ListSortDirection.Descending);
                // The row is found by its value rather than its index, so the project with "B" is
                // chosen wherever the descending sort placed it.
                list.CurrentCell = list.Rows.Cast<DataGridViewRow>().First(r => r.Cells[0].Value.Equals(mPrjName + "B")).Cells[0];
                Find<Button>(prj, "btnDelete").PerformClick();
                Assert.Equal(new[] { "默认", mPrjName }, ListedProjects());
                Assert.True(Directory.Exists(PrjDir));

                // Deleting the remaining test project leaves only the default one and removes its
                // folder.
                list.CurrentCell = list.Rows.Cast<DataGridViewRow>().First(r => r.Cells[0].Value.Equals(mPrjName)).Cells[0];
                Find<Button>(prj, "btnDelete").PerformClick();
                Assert.Equal(new[] { "默认" }, ListedProjects());
                Assert.False(Directory.Exists(PrjDir));

                // With one project left, the delete is refused with a message and the list keeps
                // that project.
                Find<Button>(prj, "btnDelete").PerformClick();
                Assert.Contains("最后一个项目", d.Seen.Last());
                Assert.Equal(new[] { "默认" }, ListedProjects());
            }
        }

        [Theory]
        [InlineData(0, "222222", false)]
        [InlineData(1, "111111", false)]
        [InlineData(2, "666666", true)]
        public void LoginAcceptsEachRolesPasswordAndSimulatesOnlyTheDemo(int role, string password, bool simulation)
        {
            // On success the form closes and disposes itself, which the test checks through
            // IsDisposed, so no using block is wrapped around it.
            Login login = new Login();
            login.Show();
            Find<ComboBox>(login, "userType").SelectedIndex = role;
            Find<TextBox>(login, "password").Text = password;
            Find<Button>(login, "btnLogin").PerformClick();

            Assert.True(login.mRet);
            Assert.Equal(simulation, login.mBSimulation);
            Assert.True(login.IsDisposed);
        }

        // Mono reads the settings once per process and RefreshSection reloads nothing, so the
        // test changes the copy it holds, and restores the given value.
        [Fact]
        public void LoginTakesTheRolePasswordsFromTheSettings()
        {
            // The cached configuration object is reached through private members, so a changed
            // value is what Login reads without any reload.
            object system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            Configuration settings = (Configuration)system.GetType().GetProperty("Configuration", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(system);
            KeyValueConfigurationElement user = settings.AppSettings.Settings["UserPassword"];
            string given = user.Value;
            // The value is restored in the finally block, so later tests in the same process see
            // the original password.
            user.Value = "333333";
            try
            {
                using (new Dialogs())
                {
                    Login login = new Login();
                    login.Show();
                    // Logging in as role 0 with the changed value shows that this role's password
                    // comes from the UserPassword setting.
                    Find<ComboBox>(login, "userType").SelectedIndex = 0;
                    Find<TextBox>(login, "password").Text = "333333";
                    Find<Button>(login, "btnLogin").PerformClick();
                    Assert.True(login.mRet);
                }
            }
            finally
            {
                user.Value = given;
            }
        }

        [Fact]
        public void LoginRefusesAnotherRolesPasswordAndStaysOpen()
        {
            using (Dialogs d = new Dialogs())
            using (Login login = new Login())
            {
                login.Show();
                // The password belongs to role 1 in the theory above, so role 0 must refuse it
                // with one message and stay open.
                Find<ComboBox>(login, "userType").SelectedIndex = 0;
                Find<TextBox>(login, "password").Text = "111111";
                Find<Button>(login, "btnLogin").PerformClick();

                Assert.Equal(new[] { "密码错误." }, d.Seen);
                Assert.False(login.mRet);
                Assert.True(login.Visible);
            }
        }

        // A project list holding only this test's project, which is then the current one.
        private void WriteProjectList()
        {
            IWorkbook wb = new XSSFWorkbook();
            // Row 1 is made before the header row 0; NPOI places rows by their number, not by the
            // order they were created.
            IRow row = wb.CreateSheet("项目").CreateRow(1);
            wb.GetSheet("项目").CreateRow(0).CreateCell(0).SetCellValue("项目名称");
            row.CreateCell(0).SetCellValue(mPrjName);
            row.CreateCell(1).SetCellValue("");
            row.CreateCell(2).SetCellValue("");
            using (FileStream fs = new FileStream(ProjectList, FileMode.Create))
            {
                wb.Write(fs);
            }
            // The folder is made as well, so the project exists both in the list and on disk, as a
            // created one would.
            Directory.CreateDirectory(PrjDir);
        }

        [Fact]
        public void DeletingTheCurrentProjectMakesTheFirstRemainingOneCurrentWithItsFolder()
        {
            WriteProjectList();
            using (Dialogs d = new Dialogs("确定删除", "Yes"))
            using (Project prj = new Project())
            {
                prj.Show();
                Find<TextBox>(prj, "prjName").Text = mPrjName + "B";
                Find<Button>(prj, "btnCreate").PerformClick();
                DataGridView list = Find<DataGridView>(prj, "projectList");
                // Row 0 is this test's project, since the written list holds only it and the newly
                // created project follows it in the unsorted grid.
                list.CurrentCell = list.Rows[0].Cells[0];
                Find<Button>(prj, "btnDelete").PerformClick();

                Assert.Equal(mPrjName + "B", prj.mCurPrjName);
                // The path is built with backslashes and ends in one, for example StartupPath +
                // "\TxxxxxxxxB\".
                Assert.Equal(Application.StartupPath + "\\" + mPrjName + "B\\", prj.mCurPrjPath);
            }
        }

        [Fact]
        public void SaveWritesDeviceAndParameterFilesIntoTheCurrentProject()
        {
            WriteProjectList();

            // StartDemo answers the licence prompt itself, and the form is disposed in the finally
            // block even when an assert fails.
            global::VLink.VLink form = Dialogs.StartDemo();
            try
            {
                form.Show();
                Find<TextBox>(form, "paramLongAddr").Text = "1A";
                using (Dialogs d = new Dialogs())
                {
                    // The item is searched for in ToolStrips one level below the form's own
                    // controls, and First throws if no item has that text.
                    form.Controls.Cast<Control>().SelectMany(c => c.Controls.OfType<ToolStrip>()).SelectMany(s => s.Items.Cast<ToolStripItem>())
                        .First(i => i.Text == "保存配置").PerformClick();
                    Assert.Equal(new[] { "参数已保存" }, d.Seen);
                }
            }
            finally
            {
                form.Dispose();
            }
            // Both files land in the folder of the project that WriteProjectList made current.
            Assert.True(File.Exists(Path.Combine(PrjDir, "device_param.xlsx")));
            Assert.True(File.Exists(Path.Combine(PrjDir, "calib_param.xlsx")));
            // The text "1A" is read as hexadecimal, so the stored address is 0x1A, which is 26.
            Assert.Equal(0x1A, PubData.Param.longAddr);
        }

        [Fact]
        public void EachWindowOpensAndCloses()
        {
            // Each form is built with sample arguments; Report gets mDir with a trailing
            // separator.
            Form[] forms = { new Record(), new WaitDlg(), new Curve(), new Report(mDir + Path.DirectorySeparatorChar), new About("V1.7.0", "2025"),
                new Prompt(3700, true, false, true, true, true), new UserConfirm(1, "请输入实际电流值"), new Project(), new Register("0035969EC53F6E7F"), new Login() };
            foreach (Form form in forms)
            {
                // The test passes when none of the forms throws while it is shown, closed or
                // disposed.
                form.Show();
                form.Close();
                form.Dispose();
            }
        }
    }
}
