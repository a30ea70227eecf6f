/*
 * Lets the user pick, create and delete projects. Each project is a folder under the startup
 * directory, listed in a workbook sheet named 项目. The constructor loads or creates projects.xlsx
 * and fills the bound DataTable from sheet row 1 onward, since row 0 holds the headings. It makes
 * the first listed project current, and creates 默认 when the sheet has no project rows. Every
 * create or delete changes both mIWorkbook and mProjects and rewrites the whole file. Callers read
 * bSelected and the mCurPrj fields after the form closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;


using DevExpress.LookAndFeel;
using DevExpress.Skins;
using DevExpress.UserSkins;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTab;
using DevExpress.XtraTabbedMdi;

using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace VLink
{
    public partial class Project : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Project_FormClosing sets this on every close, not only after a choice, so it is true
        /// once the form has closed by any path.
        /// </summary>
        public bool bSelected = false;
        public string mCurPrjName = "";
        public string mCurPrjDesc = "";
        /// <summary>
        /// Every assignment builds this as mRunDir plus the name plus a backslash; for example, 默认
        /// gives the startup folder followed by 默认\.
        /// </summary>
        public string mCurPrjPath = "";

        /// <summary>
        /// Ends in a backslash so a name can be appended directly.
        /// </summary>
        private static string mRunDir = System.Windows.Forms.Application.StartupPath + "\\";
        /// <summary>
        /// Kept in mRunDir beside the project folders, whatever the process working directory is.
        /// </summary>
        private static string mFileName = mRunDir + "projects.xlsx";
        /// <summary>
        /// Bound to projectList; its row i mirrors sheet row i + 1.
        /// </summary>
        private System.Data.DataTable mProjects;

        /// <summary>
        /// Kept for the form's life. Creates and deletes edit this in-memory copy and write it back
        /// whole; each stream is closed right after the read or write.
        /// </summary>
        private NPOI.SS.UserModel.IWorkbook mIWorkbook;

        public Project()
        {
            InitializeComponent();

            projectInit();
        }

        private void Project_FormClosing(object sender, FormClosingEventArgs e)
        {
            bSelected = true;
            // The close is never blocked.
            e.Cancel = false;
        }

        private void projectInit()
        {
            mProjects = new DataTable();
            mProjects.Columns.Add("项目名称", System.Type.GetType("System.String"));
            mProjects.Columns.Add("描述", System.Type.GetType("System.String"));
            mProjects.Columns.Add("创建时间", System.Type.GetType("System.String"));
            projectList.DataSource = mProjects;

            // A missing list file is created holding only the heading row, so the check below then
            // finds no project rows.
            if (!System.IO.File.Exists(mFileName))
            {
                mIWorkbook = new XSSFWorkbook();

                NPOI.SS.UserModel.ISheet prjSheet = mIWorkbook.CreateSheet("项目");
                NPOI.SS.UserModel.IRow firstRow = prjSheet.CreateRow(0);
                firstRow.CreateCell(0).SetCellValue("项目名称");
                firstRow.CreateCell(1).SetCellValue("描述");
                firstRow.CreateCell(2).SetCellValue("创建时间");

                var fileStream = new System.IO.FileStream(mFileName, System.IO.FileMode.Create);
                mIWorkbook.Write(fileStream);
                fileStream.Close();
            }
            else
            {
                // Opened read-only with ReadWrite sharing and closed once parsed, because later
                // writes reopen the file with FileMode.Create.
                var fileStream = new System.IO.FileStream(mFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite);
                mIWorkbook = new XSSFWorkbook(fileStream);
                fileStream.Close();
            }
            var prjSheets = mIWorkbook.GetSheet("项目");

            // LastRowNum is the zero-based index of the last row, so a value below 1 means only
            // the heading row is there. CreateProject then writes 默认 as row 1, and the loop below
            // reads it back.
            if (prjSheets.LastRowNum < 1)
            {
                mCurPrjName = "默认";
                mCurPrjDesc = "";
                CreateProject(prjDesc.Text, mCurPrjName);
            }
            else
            {
                // The first project row becomes current.
                var r = prjSheets.GetRow(1);
                mCurPrjName = r.GetCell(0).ToString();
                mCurPrjDesc = r.GetCell(1).ToString();
            }

            // Clearing drops any row CreateProject just added; the loop reloads every project row,
            // including that one.
            mProjects.Rows.Clear();
            for (int i = 1; i <= prjSheets.LastRowNum; i++)
            {
                DataRow dr = mProjects.NewRow();
                var r = prjSheets.GetRow(i);
                dr[0] = r.GetCell(0).ToString();
                dr[1] = r.GetCell(1).ToString();
                dr[2] = r.GetCell(2).ToString();
                mProjects.Rows.Add(dr);
            }

            mCurPrjPath = mRunDir + mCurPrjName + "\\";
        }

        /// <summary>
        /// Appends the project to the sheet, then rewrites the whole list file and adds the grid
        /// row. It then creates the folder and seeds it from the 默认 folder. A name already listed
        /// returns false, since both would share one folder. Any exception returns false, but steps
        /// already done stay done.
        /// </summary>
        private bool CreateProject(string desc, string name)
        {
            bool bResult = false;

            try
            {
                foreach (DataRow row in mProjects.Rows)
                {
                    // Case is ignored, so "Test" and "test" count as the same name.
                    if (row[0].ToString().Equals(name, StringComparison.OrdinalIgnoreCase))
                        return false;
                }

                var prjSheets = mIWorkbook.GetSheet("项目");

                // Appends after the last row: with only the heading row, LastRowNum is 0 and the
                // project lands on row 1.
                NPOI.SS.UserModel.IRow newRow = prjSheets.CreateRow(prjSheets.LastRowNum + 1);
                newRow.CreateCell(0).SetCellValue(name);
                newRow.CreateCell(1).SetCellValue(desc);
                // One time string goes into both the sheet and the grid.
                DateTime curTime = DateTime.Now.ToLocalTime();
                newRow.CreateCell(2).SetCellValue(curTime.ToString());

                // FileMode.Create truncates the file, so the whole workbook is written out again.
                var fileStream = new System.IO.FileStream(mFileName, System.IO.FileMode.Create);
                mIWorkbook.Write(fileStream);
                fileStream.Close();

                DataRow dr = mProjects.NewRow();
                dr[0] = name;
                dr[1] = desc;
                dr[2] = curTime.ToString();
                mProjects.Rows.Add(dr);

                //新建项目
                if (!System.IO.Directory.Exists(mRunDir + name))
                {
                    // Reached only when no folder of that name exists; an existing folder is
                    // reused with nothing copied into it.
                    System.IO.Directory.CreateDirectory(mRunDir + name);

                    //拷贝参数
                    System.IO.FileInfo file = new System.IO.FileInfo(mRunDir + "默认\\" + "device_param.xlsx");
                    // Each seed file is copied only if it is present in 默认. When name is 默认
                    // itself, its folder has just been created empty, so nothing is copied.
                    if (file.Exists)
                    {
                        file.CopyTo(mRunDir + name + "\\" + "device_param.xlsx", false);
                    }

                    file = new System.IO.FileInfo(mRunDir + "默认\\" + "calib_param.xlsx");
                    if (file.Exists)
                    {
                        file.CopyTo(mRunDir + name + "\\" + "calib_param.xlsx", false);
                    }

                    file = new System.IO.FileInfo(mRunDir + "默认\\" + "factory_test_param.xlsx");
                    if (file.Exists)
                    {
                        file.CopyTo(mRunDir + name + "\\" + "factory_test_param.xlsx", false);
                    }

                    file = new System.IO.FileInfo(mRunDir + "默认\\" + "report_template.xlsx");
                    if (file.Exists)
                    {
                        file.CopyTo(mRunDir + name + "\\" + "report_template.xlsx", false);
                    }
                }

                bResult = true;
            }
            catch
            {
                bResult = false;
            }

            return bResult;
        }

        private void btnCreate_Click(object sender, EventArgs e)
        {
            // Only the empty string is refused here; a name made of spaces passes.
            if (prjName.Text == "")
            {
                MessageBox.Show("[项目名称]不能为空.", "提示");
                return;
            }

            // A duplicate name, like any other failure inside CreateProject, reports here.
            if (!CreateProject(prjDesc.Text, prjName.Text))
            {
                MessageBox.Show("创建失败, 请检查项目名称是否重复.", "提示");
            }

            // Both boxes are cleared whether or not the create succeeded.
            prjName.Text = "";
            prjDesc.Text = "";
        }

        private void btnOpen_Click(object sender, EventArgs e)
        {
            // MultiSelect is off, so at most one row is selected, and CurrentRow supplies its
            // values.
            if (projectList.SelectedRows.Count > 0)
            {
                mCurPrjName = projectList.CurrentRow.Cells[0].Value.ToString();
                mCurPrjDesc = projectList.CurrentRow.Cells[1].Value.ToString();
                mCurPrjPath = mRunDir + mCurPrjName + "\\";
                bSelected = true;

                // Close raises FormClosing, which sets bSelected again.
                this.Close();
            }
        }

        private void btnDelete_Click(object sender, EventArgs e)
        {
            // An empty grid has no current row, so nothing happens.
            if (projectList.CurrentRow == null)
                return;

            // At least one project always remains, so mProjects.Rows[0] below exists.
            if (mProjects.Rows.Count == 1)
            {
                MessageBox.Show("最后一个项目, 不能删除.", "提示");
                return;
            }

            // This local hides the prjName text box for the rest of the method.
            String prjName = projectList.CurrentRow.Cells[0].Value.ToString();
            // The grid may be sorted by a heading, so the row's place in mProjects is looked up.
            int prjIdx = mProjects.Rows.IndexOf(((DataRowView)projectList.CurrentRow.DataBoundItem).Row);

            if (DialogResult.Yes != MessageBox.Show("确定删除项目【" + prjName + "】吗？(注：删除项目时将一起删除该项目下的所有文件)", "询问", MessageBoxButtons.YesNo, MessageBoxIcon.Question))
                return;

            var prjSheets = mIWorkbook.GetSheet("项目");
            // Table index i is sheet row i + 1, and shifting the rows below it up by one overwrites
            // it. For example, with index 2 on sheet row 3, rows 4 to LastRowNum move to 3 to
            // LastRowNum - 1.
            if((prjIdx + 1) < prjSheets.LastRowNum)
            {
                prjSheets.ShiftRows(prjIdx + 2, prjSheets.LastRowNum, -1);   //表格替代删除
            }
            else
            {
                prjSheets.ShiftRows(prjIdx + 2, prjIdx + 2, -1);   //表格替代删除
            }            

            // The list file is rewritten before the folder is removed. Directory.Delete with true
            // also removes every file and subfolder in it.
            var fileStream = new System.IO.FileStream(mFileName, System.IO.FileMode.Create);
            mIWorkbook.Write(fileStream);
            fileStream.Close();

            if (System.IO.Directory.Exists(mRunDir + prjName))
            {
                System.IO.Directory.Delete(mRunDir + prjName, true);
            }

            // Removed only after prjIdx has served for the sheet shift, which keeps table and
            // sheet indexes aligned.
            mProjects.Rows.RemoveAt(prjIdx);

            if (projectList.Rows.Count > 0)
            {
                projectList.Rows[0].Selected = true;
            }

            projectList.Refresh();

            // If the current project was deleted, the first remaining row becomes current,
            // folder included.
            if (prjName.Equals(mCurPrjName))
            {
                var row = mProjects.Rows[0];
                mCurPrjName = row["项目名称"].ToString();
                mCurPrjDesc = row["描述"].ToString();
                mCurPrjPath = mRunDir + mCurPrjName + "\\";
            }
        }

        /// <summary>
        /// Puts the chosen folder, with a trailing backslash, into the description box. The
        /// designer hides this button, so this runs only if it is made visible.
        /// </summary>
        private void btnPath_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1 = new FolderBrowserDialog();

            folderBrowserDialog1.Description = "请选择项目路径";
            folderBrowserDialog1.SelectedPath = Application.StartupPath;

            if (DialogResult.OK == folderBrowserDialog1.ShowDialog())
            {
                prjDesc.Text = folderBrowserDialog1.SelectedPath.Trim() + "\\";
            }
        }

        private void projectList_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // A double click on the heading row gives RowIndex -1 and is ignored; any other row is
            // opened the same way btnOpen_Click opens one.
            if (e.RowIndex < 0)
                return;

            mCurPrjName = projectList.CurrentRow.Cells[0].Value.ToString();
            mCurPrjDesc = projectList.CurrentRow.Cells[1].Value.ToString();
            mCurPrjPath = mRunDir + mCurPrjName + "\\";
            bSelected = true;

            this.Close();
        }


    }
}
