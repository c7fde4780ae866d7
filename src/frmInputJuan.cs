/*
 * Edits the rows stored under one 档号 in a grid bound to dtInfo. The constructor stores the 档号, a
 * list of seed values and three length limits; on Load, loadDataGridView1 fetches the rows through
 * MDBData and, when none exist, seeds one row from the list. Keys, buttons and CellEndEdit then
 * append, insert, copy, delete and check rows, renumbering column 1 (顺序号) after each row they add,
 * insert or delete. saveJuan needs some row's 页号 in the closing-page form "a/b", drops rows whose
 * title and 责任者 are both blank, and writes dtInfo back through MDBData.UpdateJuanByDataTable,
 * closing the form on success.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DataTable = System.Data.DataTable;

namespace GenerateArchive
{
    public partial class frmInputJuan : Form
    {
        /// <summary>
        /// The 档号 whose rows this form edits; it goes into column 0 of every new row and into the
        /// load and save calls.
        /// </summary>
        string newAid = string.Empty;
        /// <summary>
        /// Seed values read by position 0 to 5 (文号, 责任者, 题名, date, closing page, 备注), and only when
        /// the 档号 has no rows yet; with fewer than six entries that read throws.
        /// </summary>
        ArrayList dataList = new ArrayList();
        private DataSet ds = new DataSet();
        /// <summary>
        /// The table the grid is bound to; row edits go through it and saveJuan hands all of it to
        /// UpdateJuanByDataTable. Rows deleted in the grid remain in it, marked deleted, until the
        /// save.
        /// </summary>
        private DataTable dtInfo = new DataTable();
        /// <summary>
        /// Defaults replaced by the constructor: the title turns red above iTitleNum characters,
        /// while 责任者 and 文号 warn at or above iDutyNum and iWHNum.
        /// </summary>
        int iTitleNum = 120;
        int iDutyNum = 50;
        int iWHNum = 30;
        /// <summary>
        /// The text editor last shown for the title column, kept so its TextChanged handler can be
        /// detached before it is attached again.
        /// </summary>
        public DataGridViewTextBoxEditingControl CellEdit = null;

        int threadFlag = 0;//0,线程执行完毕后，设置字体颜色；1,线程未执行完毕，无法设置字体颜色，，2线程执行完毕原字体颜色和指定颜色一致，无需重新设置字体颜色

        /// <summary>
        /// Only stores the arguments; nothing is read from the database until the Load event.
        /// </summary>
        public frmInputJuan(string aid,ArrayList newList,int iTitleNum1,int iDutyNum1,int iWHNum1)
        {
            newAid = aid;
            dataList = newList;
            iTitleNum = iTitleNum1;
            iDutyNum = iDutyNum1;
            iWHNum= iWHNum1;
            InitializeComponent();
        }

        private void FrmInputJuan_Load(object sender, EventArgs e)
        {
            // Shown read-only because every row is saved under this 档号.
            textBox1.Text = newAid;
            textBox1.ReadOnly = true;
            loadDataGridView1();
        }

        //显示数据表里的数据
        public void loadDataGridView1()
        {
            ds.Clear();

            // Fetches this 档号's rows as the first table of a data set; the MDBData object is
            // disposed straight after the call.
            MDBData dbd = new MDBData();
            ds = dbd.getJuanDataBy档号(newAid);
            dbd.Dispose();

            dtInfo.Clear();
            dtInfo = ds.Tables[0];
            if (ds != null)
            {
                dtInfo = ds.Tables[0];
            }

            // A 档号 with no rows yet gets one starting row built from dataList, numbered 1.
            if (ds.Tables[0].Rows.Count == 0)
            {
                DataRow newdr = dtInfo.NewRow();

                newdr["档号"] = newAid;
                newdr["顺序号"] = 1;
                newdr["文号"] = dataList[0].ToString();
                newdr["责任者"] = dataList[1].ToString();
                newdr["题名"] = dataList[2].ToString();

                string strRQ = dataList[3].ToString();
                // If the date holds none of '-', '/' or '.', it stays one part, taken as it is.
                string[] strRQs = { strRQ };
                if (strRQ.IndexOf("-") > 0)
                {
                    strRQs = strRQ.Split('-');
                }
                else
                {
                    if (strRQ.IndexOf("/") > 0)
                    {
                        strRQs = strRQ.Split('/');
                    }
                    else
                    {
                        if (strRQ.IndexOf(".") > 0)
                        {
                            strRQs = strRQ.Split('.');
                        }
                    }
                }

                // Builds yyyyMMdd, e.g. "2021-3-5" gives "20210305"; a date with fewer than three
                // parts gives only the parts it has.
                newdr["日期"] = strRQs[0] + string.Concat(strRQs.Skip(1).Take(2).Select(p => p.PadLeft(2, '0')));


                // The single starting row is also the last row, so its 页号 takes the closing-page
                // form, e.g. "1/12" for a dataList[4] of 12; saveJuan refuses to save without such
                // a value.
                newdr["页号"] = "1/" + dataList[4].ToString();
                newdr["备注"] = dataList[5].ToString();
                newdr["附件描述"] = "";
                // Completion date and user are stamped on each row the form creates, here and in
                // addDataRow and insertDataRow.
                newdr["完成时间"] = System.DateTime.Now.ToShortDateString();
                newdr["用户ID"] = C_Config.appUserID;
                dtInfo.Rows.Add(newdr);
            }
            // Binding raises DataBindingComplete, which sets the column widths and hides columns.
            dataGridView1.DataSource = dtInfo;
            dataGridView1.Refresh();
        }

        #region 方法二，dataGridView1内的快捷键
        /// <summary>
        /// 快捷键，暂时用于dataGridView控件
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // flag 1 marks a key this form has fully handled. Only Ctrl+S sets it, so Return, Down
            // and Ctrl+D still pass on to base.ProcessCmdKey after their action.
            int flag = 0;
            switch (msg.Msg)
            {
                // 0x100 and 0x104 are the Windows key-down and system-key-down messages, so each
                // shortcut acts once per press, not on release.
                case 0x100:
                case 0x104:
                    {
                        //Ctrl+S保存，回车或下箭头产生一个新的行，Ctrl+D从上一行中复制
                        switch (keyData)
                        {
                            case Keys.Control|Keys.S:
                                saveJuan();
                                flag = 1;
                                break;
                            // Return and Down append a row only when the current cell is in the
                            // last row; see addDataRow.
                            case Keys.Return:
                                addDataRow();
                                break;
                            case Keys.Down:
                                addDataRow();
                                break;
                            case Keys.Control | Keys.D:
                                copyUpCellContent();
                                break;
                        }
                        break;
                    }
            }
            if (flag == 0)
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }
            else
            {
                return true;
            }
        }
        #endregion
        /// <summary>
        /// Copies the cell above into the current cell of the same column. Row 0 and column 0 are
        /// left alone, and any exception is ignored.
        /// </summary>
        private void copyUpCellContent()
        {
            try
            {
                int iRowIndex = dataGridView1.CurrentCell.RowIndex;
                int iColumnIndex = dataGridView1.CurrentCell.ColumnIndex;
                //第0个单元格下方的复制指令用于把第0行弄好的模板复制到第二行模板中
                if (iRowIndex > 0 && iColumnIndex > 0)
                {

                    string upString = dataGridView1.Rows[iRowIndex - 1].Cells[iColumnIndex].Value.ToString();
                    // Ends the edit in progress before the value is set, so the open editor's text
                    // does not replace the copied value.
                    dataGridView1.EndEdit();
                    dataGridView1.Rows[iRowIndex].Cells[iColumnIndex].Value = upString;
                    dataGridView1.Refresh();
                    // Moving to column 1 and back makes the current cell show the copied value,
                    // reopening the editor under EditOnEnter.
                    dataGridView1.CurrentCell = dataGridView1[1, iRowIndex];
                    dataGridView1.CurrentCell = dataGridView1[iColumnIndex, iRowIndex];
                }
            }
            catch { }
        }


        private void button10_Click(object sender, EventArgs e)
        {
            saveJuan();

        }

        private void saveJuan()
        {
            // Moving the current cell to row 0 commits a pending edit elsewhere before the cells
            // are read.
            if (dataGridView1.RowCount > 0) dataGridView1.CurrentCell = dataGridView1[1, 0];
            int flag1 = 0;
            ArrayList dellist = new ArrayList();
            for (int i = 0; i < dataGridView1.Rows.Count; i++)
            {
                // Cells 4 and 3 are the title and 责任者; a row with both blank after trimming is
                // marked for deletion.
                string s1 = dataGridView1.Rows[i].Cells[4].Value.ToString();
                string s2 = dataGridView1.Rows[i].Cells[3].Value.ToString();
                
                string strPH = dataGridView1.Rows[i].Cells[6].Value.ToString();
                // flag1 becomes 1 when any row's 页号 has '/' after its first character, e.g. "3/8".
                // An empty grid, or a value that starts with '/', never sets it.
                if (strPH.IndexOf("/") > 0) flag1 = 1;

                if (s1.Trim().Length == 0 && s2.Trim().Length == 0)
                {
                    dellist.Add(i);//记录页号为空的表格行数
                }
            }
            if (flag1 == 1)
            {
                #region
                dataGridView1.EndEdit();
                for (int i = 0; i < dellist.Count; i++)
                {
                    // Deletes from the highest index down, so a deletion does not shift the
                    // indexes still to come; e.g. marked rows {1, 3} are deleted as 3, then 1.
                    int j1 = int.Parse(dellist[dellist.Count - 1 - i].ToString());
                    (dataGridView1.Rows[j1].DataBoundItem as DataRowView).Delete();
                }
                if (dellist.Count > 0)
                {
                    // Renumbers 顺序号 from 1 in grid order, e.g. rows 1, 2, 3, 4 with the second
                    // deleted become 1, 2, 3.
                    for (int xh = 0; xh < dataGridView1.RowCount; xh++)
                    {
                        dataGridView1.Rows[xh].Cells[1].Value = (xh + 1).ToString();
                    }
                }
                #endregion
            }
            else
            {
                // Without a closing page, nothing is deleted or saved.
                MessageBox.Show("未发现有封口页，请检查");
                return;
            }

            bool b = false;
            MDBData dbd = new MDBData();
            // Ends the edit of the current row too, so that its changes are saved with the others.
            dataGridView1.BindingContext[dtInfo].EndCurrentEdit();
            // Saves the whole bound table under this volume number; the form closes only when the
            // save succeeded, and keeps its rows otherwise.
            b = dbd.UpdateJuanByDataTable(dtInfo, newAid);
            if (b)
            {
                MessageBox.Show("数据保存成功");
            }
            else
            {
                MessageBox.Show("数据保存失败");
            }
            dbd.Dispose();
            GC.Collect();
            if (b) Close();
        }

        /// <summary>
        /// Runs after each binding, including the rebinds in addDataRow and insertDataRow. In Fill
        /// mode each FillWeight is a share of the width: the visible weights of columns 1 to 8 add
        /// up to 100, so the title column 4 gets about 35 percent.
        /// </summary>
        private void DataGridView1_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            dataGridView1.Columns[1].Frozen = true;//冻结前2列
            dataGridView1.Columns[1].FillWeight = 3;
            dataGridView1.Columns[2].FillWeight = 7;
            dataGridView1.Columns[3].Visible = true;
            dataGridView1.Columns[3].FillWeight = 12;
            dataGridView1.Columns[4].FillWeight = 35;
            dataGridView1.Columns[5].Visible = true;
            dataGridView1.Columns[5].FillWeight = 6;
            dataGridView1.Columns[6].FillWeight = 6;
            dataGridView1.Columns[7].FillWeight = 7;
            dataGridView1.Columns[8].FillWeight = 24;
            // Column 0 holds the 档号 already shown in the text box; columns 10 and 11 hold the
            // completion date and user, which the form fills itself.
            dataGridView1.Columns[0].Visible = false;
            dataGridView1.Columns[9].Visible = false;
            dataGridView1.Columns[10].Visible = false;
            dataGridView1.Columns[11].Visible = false;
            // Rebinding rebuilds the rows, so only row 0 takes this height each time, and the
            // other rows keep the template height of 40.
            dataGridView1.Rows[0].Height = 400;
        }

        //添加一行数据
        public void addDataRow()
        {
            // Appends only from the last row; from any other row the current cell is just set
            // again, so Return and Down add nothing.
            int iRow = dataGridView1.CurrentCell.RowIndex;
            int iRow1 = iRow + 1;
            int iColumn = dataGridView1.CurrentCell.ColumnIndex;

            if (iRow1 == dataGridView1.Rows.Count)
            {
                #region
                // Column 6 is 页号.
                string strPH = dataGridView1[6, iRow].Value.ToString();
                if (strPH.IndexOf("/") > 0)
                {
                    // The old last row stops being the closing page, so its "a/b" value is
                    // replaced with its start page a.
                    dataGridView1[6, iRow].Value = strPH.Substring(0, strPH.IndexOf("/"));
                }
                // The grid is unbound while the row is added and then bound again, which rebuilds
                // its rows and raises DataBindingComplete.
                dataGridView1.DataSource = null;
                DataRow dr = dtInfo.NewRow();
                dr[0] = newAid;
                dr[1] = iRow + 1;
                dr[7] = "";
                dr[10] = System.DateTime.Now.ToShortDateString();
                dr[11] = C_Config.appUserID;
                dtInfo.Rows.Add(dr);
                dataGridView1.DataSource = dtInfo;
                dataGridView1.Refresh();
                // Sets the final 顺序号 of every row, e.g. the new row gets 4 after three rows.
                for (int i = 0; i < dataGridView1.RowCount; i++)
                {
                    dataGridView1.Rows[i].Cells[1].Value = (i + 1);
                }
                // Puts the cursor on the 文号 column of the new row.
                dataGridView1.CurrentCell = dataGridView1[2, iRow1];
                #endregion
            }
            else
            {
                dataGridView1.CurrentCell = dataGridView1[iColumn, iRow];
            }

        }

        #region 插入一行，删除一行，等同于右键菜单
        /// <summary>
        /// 删除一行数据
        /// </summary>
        public void deleteDataRow()
        {
            try
            {
                int iRow1;
                int selectrowCount = 0;
                // With whole rows selected, every selected row is deleted; otherwise only the
                // current cell's row.
                if (dataGridView1.SelectedRows.Count > 0)
                {
                    selectrowCount = dataGridView1.SelectedRows.Count;
                    iRow1 = dataGridView1.SelectedRows[0].Index;
                    for (int i = 0; i < selectrowCount; i++)
                    {
                        // Deleting a row drops it from the selection, so index 0 names the next
                        // selected row on each pass.
                        DataRowView dr = dataGridView1.SelectedRows[0].DataBoundItem as DataRowView;
                        dr.Delete();
                    }
                }
                else
                {
                    int iRow = dataGridView1.CurrentCell.RowIndex;
                    DataRowView dr = dataGridView1.Rows[iRow].DataBoundItem as DataRowView;
                    // Clears the current cell before the row under it is deleted.
                    dataGridView1.CurrentCell = null;
                    dr.Delete();
                }
                for (int i = 0; i < dataGridView1.RowCount; i++)
                {
                    dataGridView1.Rows[i].Cells[1].Value = (i + 1);
                }
                dataGridView1.Refresh();
                // With no rows left, this indexer throws and the catch shows the message.
                dataGridView1.CurrentCell = dataGridView1[1, 0];
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            deleteDataRow();
        }

        /// <summary>
        /// 插入一行数据
        /// </summary>
        public void insertDataRow()
        {
            try
            {
                // Inserting above the current row keeps the last row, and its closing-page value,
                // at the end.
                int iRow = dataGridView1.CurrentCell.RowIndex;
                dataGridView1.DataSource = null;
                DataRow dr = dtInfo.NewRow();
                dr[0] = newAid;
                // A provisional 顺序号; the loop below sets the number for every row.
                dr[1] = iRow + 1;
                dr[7] = "";
                dr[10] = System.DateTime.Now.ToShortDateString();
                dr[11] = C_Config.appUserID;
                // Inserts above the current row, unlike addDataRow, which appends after the last
                // row; rows deleted since the last save stay in dtInfo, so the grid's row is looked
                // up there.
                dtInfo.Rows.InsertAt(dr, dtInfo.Rows.IndexOf(dtInfo.DefaultView[iRow].Row));
                dataGridView1.DataSource = dtInfo;
                dataGridView1.Refresh();
                // The inserted row now has index iRow, so the cursor goes to its 文号 column.
                dataGridView1.CurrentCell = dataGridView1[2, iRow];
                // The inserted row takes the current row's number and each row below moves down
                // one, e.g. inserting at the second of 1, 2, 3 gives the old 2 the number 3.
                for (int i = 0; i < dataGridView1.RowCount; i++)
                {
                    dataGridView1.Rows[i].Cells[1].Value = (i + 1);
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
        }

        private void button2_Click(object sender, EventArgs e)
        {
            insertDataRow();
        }
        #endregion


        /// <summary>
        /// Checks the edited cell by its column and shows a message for the first problem found. It
        /// never reverts a value; for the title column it only changes the text colour.
        /// </summary>
        private void DataGridView1_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                if (dataGridView1.CurrentCell != null)
                {
                    // Rules for 页号: the last row must be "a/b" with a ≤ b and a greater than the
                    // page above. Any other row needs an integer above the previous row's page and
                    // below the next row's start page. E.g. with 1, 5, "9/12", changing 5 to 10
                    // fails against 9.
                    if (dataGridView1.CurrentCell.ColumnIndex == 6)
                    {
                        string strPH = dataGridView1.CurrentCell.Value.ToString().Trim();
                        if (strPH.Length > 0)
                        {
                            int k1 = dataGridView1.CurrentCell.RowIndex;//同一行的第一个数据的y坐标
                            int k = 0;
                            if (strPH.IndexOf("/") > 0)
                            {
                                // '/' is allowed only in the last row.
                                if (k1 + 1 != dataGridView1.Rows.Count)
                                {
                                    MessageBox.Show("页号输入的应是数字，不是最封口页，不应带‘/’，请重新输入。");
                                    return;
                                }
                                try
                                {
                                    // a and b are the parts before and after '/'; a part that is
                                    // not an integer throws into the catch below, which shows its
                                    // message.
                                    k = int.Parse(strPH.Substring(0, strPH.IndexOf("/")));
                                    int k0 = int.Parse(strPH.Substring(strPH.IndexOf("/") + 1));

                                    if (k0 < k)
                                    {
                                        MessageBox.Show(" 封口页前后数字有误，请检查。");
                                        return;
                                    }

                                    // This is the last row, so a count above 1 means a row above
                                    // it exists; its 页号 must be a plain integer to parse.
                                    if (dataGridView1.Rows.Count > 1)
                                    {
                                        int k2 = int.Parse(dataGridView1.Rows[k1 - 1].Cells[6].Value.ToString());
                                        // a must be strictly greater, so a page equal to the one
                                        // above, e.g. 5 after 5, is rejected.
                                        if (k <= k2)
                                        {
                                            MessageBox.Show("页号输入的数字不能比上一行页号数字小，请重新输入。");
                                            return;
                                        }
                                    }
                                }
                                catch (Exception ee)
                                {
                                    MessageBox.Show(ee.Message);
                                }
                            }
                            else
                            {
                                if (k1 + 1 == dataGridView1.Rows.Count)
                                {
                                    MessageBox.Show("是封口页，应带‘/’，请重新输入。");
                                    return;
                                }
                                if (!int.TryParse(strPH,out k))
                                {
                                    MessageBox.Show("页号输入的不是数字或者带‘/’的数字，请重新输入。");
                                    return;
                                }
                                k = int.Parse(strPH);
                                if (k1 > 0)
                                {
                                    int k2 = int.Parse(dataGridView1.Rows[k1 - 1].Cells[6].Value.ToString());
                                    if (k <= k2)
                                    {
                                        MessageBox.Show("页号输入的数字不能比上一行页号数字小，请重新输入。");
                                        return;
                                    }
                                }
                                if (k1 + 1 != dataGridView1.Rows.Count)
                                {
                                    // The next row's start page is either its plain integer or, on
                                    // the last row, the part before '/'; an empty value there
                                    // throws into the outer catch.
                                    string strph1 = dataGridView1.Rows[k1 + 1].Cells[6].Value.ToString();
                                    int k3 = 0;
                                    if (strph1.IndexOf("/") > 0)
                                    {
                                        k3 = int.Parse(strph1.Substring(0, strph1.IndexOf("/")));
                                    }
                                    else
                                    {
                                        k3 = int.Parse(strph1);
                                    }
                                    if (k >= k3)
                                    {
                                        MessageBox.Show("页号输入的数字不能比下一行页号数字大，请重新输入。");
                                        return;
                                    }
                                }
                            }
                        }
                        else
                        {
                            MessageBox.Show("页号是必填字段");
                        }

                    }
                    // Column 5 takes the date as 8 digits yyyyMMdd, as loadDataGridView1 writes
                    // it. It is recast as yyyy/MM/dd for DateTime.TryParse, e.g. "20210305"
                    // becomes "2021/03/05", while "20210230" fails because February has no 30th.
                    if (dataGridView1.CurrentCell.ColumnIndex == 5)
                    {
                        string strRQ = dataGridView1.CurrentCell.Value.ToString().Trim();
                        if (strRQ.Length > 0)
                        {
                            if (strRQ.Length != 8)
                            {
                                MessageBox.Show("日期输入的不是8位数据，请重新输入。");
                                return;
                            }
                            DateTime aRQ;
                            string strDate = strRQ.Substring(0, 4) + "/" + strRQ.Substring(4, 2) + "/" + strRQ.Substring(6, 2);
                            if (!DateTime.TryParse(strDate, out aRQ))
                            {
                                MessageBox.Show("日期输入错误，不能转换为日期型数据，请重新输入。");
                            }
                        }
                    }
                    // Column 4 is the title: red when its trimmed length is above iTitleNum, e.g.
                    // 121 characters against a limit of 120.
                    if (dataGridView1.CurrentCell.ColumnIndex == 4)
                    {
                        string s = dataGridView1.CurrentCell.Value.ToString().Trim();
                        if (s.Length > 0)
                        {
                            if (s.Length > iTitleNum)
                            {
                                dataGridView1.CurrentCell.Style.ForeColor = Color.Red;
                            }
                            else
                            {
                                dataGridView1.CurrentCell.Style.ForeColor = Color.Black;
                            }
                        }
                        else
                        {
                            MessageBox.Show("题名是必填字段");
                        }
                    }
                    // 责任者 and 文号 warn at a length equal to or above their limit, unlike the title,
                    // which must exceed its limit; e.g. with a limit of 50, exactly 50 characters
                    // already warns. 文号 may be left empty.
                    if (dataGridView1.CurrentCell.ColumnIndex == 3)
                    {
                        string strDuty = dataGridView1.CurrentCell.Value.ToString();
                        if (strDuty.Trim().Length == 0)
                        {
                            MessageBox.Show("责任者是必填字段");
                        }
                        else
                        {
                            if (strDuty.Trim().Length >= iDutyNum)
                            {
                                MessageBox.Show("责任者字符串超过" + iDutyNum.ToString() + "个字符");
                            }
                        }
                    }
                    if (dataGridView1.CurrentCell.ColumnIndex == 2)//文号
                    {
                        string strWH = dataGridView1.CurrentCell.Value.ToString();
                        if (strWH.Trim().Length > 0)
                        {
                            if (strWH.Trim().Length >= iWHNum)
                            {
                                MessageBox.Show("文号字符串超过" + iWHNum.ToString() + "个字符");
                            }
                        }
                    }
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
            }
        }

        /// <summary>
        /// dataGridView1可用区域随着frmInputJuan大小改动而调整
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FrmInputJuan_Resize(object sender, EventArgs e)
        {
            dataGridView1.Refresh();
        }

        private void DataGridView1_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {

            e.CellStyle.BackColor = Color.FromName("window");
            // TextChanged is attached every time an editor opens on the title column 4; the grid
            // reuses its editing control, so the handler is detached first and attached once.
            if (dataGridView1.CurrentCell.ColumnIndex == 4)
            {
                CellEdit = (DataGridViewTextBoxEditingControl)e.Control;
                CellEdit.SelectAll();
                CellEdit.TextChanged -= new EventHandler(textControl_TextChanged);
                CellEdit.TextChanged += new EventHandler(textControl_TextChanged);
            }
        }

        /// <summary>
        /// Colours the title as it is typed, by the same limit CellEndEdit uses but without
        /// trimming, so 120 characters plus a trailing space show red here and black once the edit
        /// ends.
        /// </summary>
        private void textControl_TextChanged(object sender, EventArgs e)
        {
            // The reused editor keeps this handler while it edits other columns, so only the title
            // column is checked.
            if (dataGridView1.CurrentCell.ColumnIndex == 4)
            {
                string text = ((TextBox)sender).Text;
                // Compares the length against the title limit while the title column is edited.
                if (text.Length > iTitleNum)
                {
                    ((TextBox)sender).ForeColor = Color.Red;
                }
                else
                {
                    ((TextBox)sender).ForeColor = Color.Black;
                }
            }
        }

        /// <summary>
        /// 创建一个委托类型
        /// </summary>
        public delegate void MyInvoke();

        /// <summary>
        /// 在窗体线程上异步执行handleData
        /// </summary>
        public void DoWork()
        {
            // Queues handleData on the form's thread and returns without waiting; BeginInvoke
            // needs the window handle, so the form must already be created.
            MyInvoke _myInvoke = new MyInvoke(handleData);
            this.BeginInvoke(_myInvoke);

        }

        /// <summary>
        /// 线程执行完毕后，设置字体颜色
        /// </summary>
        private void handleData()
        {
            // Moves to cell [1, 0] and back to the saved cell, which ends a pending edit and
            // redraws that cell, then sets threadFlag to 1.
            DataGridViewCell dc = dataGridView1.CurrentCell;
            dataGridView1.CurrentCell = dataGridView1[1, 0];
            dataGridView1.CurrentCell = dc;
            threadFlag = 1;
        }
    }
}
