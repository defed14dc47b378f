/*
 * Shows the phone call history in a grid, filtered by a date range picked on the calendar and by a
 * call type picked with the radio buttons. Setting DateFrom or DateTo, changing a type button, a
 * PhoneManager call event and removing a call all go through RefreshList, which reloads
 * _internalList from PhoneManager.GetCallHistory and then restores the row selection. The grid is
 * bound to _internalList, and its context menu works on the selected row to call, copy the number,
 * remove the call, open linked items or export the visible rows to a file. Window size and
 * maximized state are read from Settings when the form is built and written back when it closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using RalneRo.Domain.Business;
using RalneRo.Domain.Model;
using RalneRo.UI.Localization;
using System.Reflection;
using System.IO;
using RalneRo.API.Util;
using RalneRo.API.Logging;
using RalneRo.API.Classes.ContactItems;
using WBSync.UI;

namespace RalneRo.UI.Views {
  public partial class History : Form, INotifyPropertyChanged {
    /// <summary>
    /// Bound to uxData as its DataSource; readonly so the binding always points at this one
    /// instance, which RefreshList clears and refills instead of replacing.
    /// </summary>
    private readonly SortableBindingList<HistoryEntryViewModel> _internalList =
      new SortableBindingList<HistoryEntryViewModel>(new List<HistoryEntryViewModel>());
    /// <summary>
    /// Backing fields for DateFrom and DateTo; the properties, not these fields, must be assigned
    /// so the list is reloaded.
    /// </summary>
    private DateTime _dateFrom;
    private DateTime _dateTo;

    #region Constructor

    /// <summary>
    /// Each DateFrom/DateTo assignment below already calls RefreshList, but the grid is only bound
    /// at the end, so uxData.Rows.Count is 0 and selection restoring is skipped.
    /// </summary>
    public History ( ) {
      InitializeComponent ( );
      // Set before DataSource is assigned so the grid keeps only the designer's columns instead of
      // adding one per public property of HistoryEntryViewModel.
      uxData.AutoGenerateColumns = false;

      // set settings datasource
      settingsBindingSource.DataSource = Settings.Instance;

      // setup dates
      DateFrom = DateTime.Today;
      DateTo = DateTime.Today;

      // size of window
      Size = Settings.Instance.HistorySize;
      // Size is assigned first so that un-maximizing returns the window to the saved size.
      if ( Settings.Instance.HistoryMaximized ) {
        WindowState = FormWindowState.Maximized;
      }

      // translate data grid headers
      CompanyColumn.HeaderText = language.GetLocalizedString ( "CallHistory_Column_Company" );
      // These replace the designer's English header texts; TypeColumn keeps its empty header.
      NameColumn.HeaderText = language.GetLocalizedString ( "CallHistory_Column_Name" );
      NumberColumn.HeaderText = language.GetLocalizedString ( "CallHistory_Column_Number" );
      DateColumn.HeaderText = language.GetLocalizedString ( "CallHistory_Column_Date" );
      StartedColumn.HeaderText = language.GetLocalizedString ( "CallHistory_Column_Started" );
      LengthColumn.HeaderText = language.GetLocalizedString ( "CallHistory_Column_Length" );

      // subscribe to all call events to update the list whenever we get a phone event
      PhoneManager.Instance.Incoming += PhoneManagerEvent;
      // All five call events share one handler, so any call state change reloads the list.
      PhoneManager.Instance.Outgoing += PhoneManagerEvent;
      PhoneManager.Instance.Connected += PhoneManagerEvent;
      PhoneManager.Instance.Missed += PhoneManagerEvent;
      PhoneManager.Instance.Disconnected += PhoneManagerEvent;

      // setup the datasource
      uxData.DataSource = _internalList;
    }

    #endregion
    #region Private Methods

    /// <summary>
    /// Invoke runs RefreshList on the form's UI thread and blocks the caller until it finishes;
    /// hidden forms skip the reload.
    /// </summary>
    private void PhoneManagerEvent ( object sender, Call e ) {
      if ( Visible ) {
        Invoke ( new EventHandler ( RefreshList ), new object[] { null, null } );
      }
    }

    /// <summary>
    /// Radio buttons are checked in order; when uxTypeAll or none of the others is checked, the
    /// filter stays CallType.All.
    /// </summary>
    public void RefreshList ( object sender, EventArgs e ) {
      // gets filter based off the raidoboxes
      CallType filter = CallType.All;
      if ( uxTypeOutgoing.Checked ) {
        filter = CallType.Outgoing;
      } else if ( uxTypeIncoming.Checked ) {
        filter = CallType.Incoming;
      } else if ( uxTypeMissed.Checked ) {
        filter = CallType.Missed;
      } else if ( uxTypePickedUpByGroup.Checked ) {
        filter = CallType.PickedUpByGroup;
      }

      // Selection is remembered both as the Call object and as a row index so it can be restored
      // after the list is rebuilt.
      Call oldSelected = null;
      int oldIndex = 0;

      if ( uxData.SelectedRows.Count > 0 && uxData.SelectedRows[ 0 ].DataBoundItem != null &&
          uxData.SelectedRows[ 0 ].DataBoundItem is HistoryEntryViewModel ) {
        oldSelected = ( (HistoryEntryViewModel)uxData.SelectedRows[ 0 ].DataBoundItem ).Call;
      }

      // The index is kept even when the row's bound item is not a HistoryEntryViewModel, so the
      // position fallback still works.
      if ( uxData.SelectedRows.Count > 0 ) {
        oldIndex = uxData.SelectedRows[ 0 ].Index;
      }

      // Clearing first means rows dropped by a new date range or filter disappear instead of
      // piling up.
      _internalList.Clear ( );
      // only add history enteries that are in the date range
      foreach ( var model in
        PhoneManager.Instance.GetCallHistory ( DateFrom, DateTo, filter ).Select ( r => new HistoryEntryViewModel ( r ) ) ) {
        _internalList.Add ( model );
      }
      // Applied after the refill so the new rows follow the grid's current sort order.
      _internalList.ReapplySorting ( );

      if ( uxData.Rows.Count == 0 ) {
        return;
      }

      // Matching uses Call.Equals, so the same call is re-selected even if sorting or new calls
      // moved it to another row.
      if ( oldSelected != null ) {
        foreach ( DataGridViewRow row in uxData.Rows ) {
          if ( oldSelected.Equals ( ( (HistoryEntryViewModel)row.DataBoundItem ).Call ) ) {
            row.Selected = true;
            return;
          }
        }
      }


      // Fallback when the old call is gone: with 5 rows and row 4 selected, removing it leaves 4
      // rows, so 4 is not less than Count and the last row, 3, is selected. Index 0 is left to the
      // grid's own selection.
      if ( oldIndex > 0 ) {
        if ( oldIndex < uxData.Rows.Count ) {
          uxData.Rows[ oldIndex ].Selected = true;
        } else {
          uxData.Rows[ uxData.Rows.Count - 1 ].Selected = true;
        }
      }
    }
    #endregion
    #region Event Handlers

    private void History_Load ( object sender, EventArgs e ) {
      // need to force the form to refresh due to a bug in the datagridview
      Refresh ( );
    }

    /// <summary>
    /// When maximized only the flag is saved, so HistorySize keeps the last normal size for the
    /// next restore.
    /// </summary>
    private void History_FormClosing ( object sender, FormClosingEventArgs e ) {
      // set the history's maximized boolean
      if ( WindowState == FormWindowState.Maximized ) {
        Settings.Instance.HistoryMaximized = true;
      }
      else {
        Settings.Instance.HistorySize = Size;
        Settings.Instance.HistoryMaximized = false;
      }
    }

    /// <summary>
    /// KeyPreview is on, so Escape reaches the form even while the grid has focus.
    /// </summary>
    private void History_KeyDown ( object sender, KeyEventArgs e ) {
      // close when escape pressed
      if ( e.KeyCode == Keys.Escape ) {
        Close ( );
      }
    }

    #endregion
    #region Public Properties

    /// <summary>
    /// Every assignment notifies and reloads, even with an unchanged value.
    /// </summary>
    public DateTime DateFrom {
      get { return _dateFrom; }
      set {
        _dateFrom = value;
        Notify ( "DateFrom" );
        RefreshList ( null, null );
      }
    }

    public DateTime DateTo {
      get { return _dateTo; }
      set {
        _dateTo = value;
        Notify ( "DateTo" );
        RefreshList ( null, null );
      }
    }

    /// <summary>
    /// Two reloads happen here: the first runs with the new DateFrom and the previous DateTo, the
    /// second with the full new range.
    /// </summary>
    private void uxCalendar_DateSelected ( object sender, DateRangeEventArgs e ) {
      DateFrom = uxCalendar.SelectionStart;
      DateTo = uxCalendar.SelectionEnd;
    }

    #endregion
    #region INotifyPropertyChanged

    public event PropertyChangedEventHandler PropertyChanged;

    private void Notify ( String propName ) {
      if ( PropertyChanged != null ) {
        PropertyChanged ( this, new PropertyChangedEventArgs ( propName ) );
      }
    }

    #endregion

    /// <summary>
    /// Runs for each painted cell; rows not bound to a HistoryEntryViewModel keep their default
    /// value.
    /// </summary>
    private void uxData_CellFormatting ( object sender, DataGridViewCellFormattingEventArgs e ) {
      HistoryEntryViewModel item = null;

      if ( uxData.Rows [ e.RowIndex ].DataBoundItem != null ) {
        item = uxData.Rows [ e.RowIndex ].DataBoundItem as HistoryEntryViewModel;
      }

      if ( item == null ) {
        return;
      }

      // incoming/outgoing icon column
      if ( e.ColumnIndex == 0 ) {
        if ( item.Type == CallType.Outgoing ) {
          e.Value = Resources.outgoing;
        }
        else if ( item.Type == CallType.Missed ) {
          e.Value = Resources.missed;
        } else if ( item.Type == CallType.PickedUpByGroup ) {
          e.Value = Resources.pickedupbygroup;
        }
        else {
          e.Value = Resources.incoming;
        }
      }

      // bind properties with chained properties ie call.customer.company
      if ( uxData.Columns [ e.ColumnIndex ].DataPropertyName.Contains ( "." ) ) {
        e.Value = BindProperty ( uxData.Rows [ e.RowIndex ].DataBoundItem,
                                 uxData.Columns [ e.ColumnIndex ].DataPropertyName );
      }
    }

    /// <summary>
    /// Resolves a dotted path recursively: for "A.B" it finds the public property A on the object's
    /// runtime type, then calls itself with A's value and "B". Without a dot it reads that one
    /// property and returns its ToString(), or "" when the value is null. When no property matches
    /// the first segment, "" is returned.
    /// </summary>
    private string BindProperty ( object property, string propertyName ) {
      string val = "";

      if ( propertyName.Contains ( "." ) ) {
        var tmp = propertyName.Substring ( 0, propertyName.IndexOf ( "." ) );
        PropertyInfo [ ] props = property.GetType ( ).GetProperties ( );
        foreach ( PropertyInfo prop in props ) {
          if ( prop.Name == tmp ) {
            val = BindProperty ( prop.GetValue ( property, null ),
                                 propertyName.Substring ( propertyName.IndexOf ( "." ) + 1 ) );
            break;
          }
        }
      } else if ( property != null ) {
        object tmpValue = property;
        // The name has no dot here, so the split gives one entry; an empty name gives none, and
        // the object's own ToString() is returned.
        foreach ( string propName in propertyName.Split ( new[] { '.' }, StringSplitOptions.RemoveEmptyEntries ) ) {
          Type type = property.GetType ( );
          PropertyInfo propertyInfo = type.GetProperty ( propName );
          tmpValue = propertyInfo.GetValue ( property, null );
          if ( tmpValue == null ) {
            break;
          }
        }

        val = tmpValue == null ? "" : tmpValue.ToString ( );
      }

      return val;
    }

    private void uxData_CellDoubleClick ( object sender, DataGridViewCellEventArgs e ) {
      // Double-clicking a column header gives RowIndex -1, which this check rejects.
      if ( e.RowIndex >= uxData.Rows.Count || e.RowIndex < 0 ) {
        return;
      }

      if ( uxData.Rows [ e.RowIndex ].DataBoundItem != null && uxData.Rows [ e.RowIndex ].DataBoundItem is HistoryEntryViewModel ) {
        var vm = uxData.Rows [ e.RowIndex ].DataBoundItem as HistoryEntryViewModel;
        PhoneManager.Instance.Call ( vm.Number );
      }
    }

    /// <summary>
    /// Rebuilds the menu on each opening from the selected row, which uxData_CellMouseDown has
    /// already moved to the clicked row on right-click.
    /// </summary>
    private void contextMenuStrip1_Opening ( object sender, CancelEventArgs e ) {
      if ( uxData.SelectedRows.Count > 0 && uxData.SelectedRows [ 0 ].DataBoundItem != null &&
          uxData.SelectedRows [ 0 ].DataBoundItem is HistoryEntryViewModel ) {
        var vm = (HistoryEntryViewModel)uxData.SelectedRows [ 0 ].DataBoundItem;
        var toRemove = new List<ToolStripItem> ( );
        // Anything other than the six fixed items was added by an earlier opening and is removed
        // so entries from a previous row do not stay.
        foreach ( ToolStripItem item in contextMenuStrip1.Items ) {
          if ( item != uxCall && item != uxSeparator1 && item != uxSeparator2 && item != uxRemoveFromList 
            && item != CopyNumberMenuButton && item != ExportToFileMenuButton) {
            toRemove.Add ( item );
          }
        }

        foreach ( var item in toRemove ) {
          contextMenuStrip1.Items.Remove ( item );
        }
        int inserted = 0;
        foreach ( var it in vm.Items ) {
          string text = string.Format ( "{0}: {1}", it.Action, it.FormattedValue );
          // A linked item with the call's own number relabels uxCall instead of getting a
          // duplicate entry.
          if ( PhoneNumberUtil.EqualPhoneNumbers ( it.Value, vm.Number ) ) {
            uxCall.Text = text;
          } else {
            // Each lambda captures its own copy, so every menu entry opens the item it was built
            // from.
            var item = it;
            var menuItem = new ToolStripMenuItem ( text, null, ( b, c ) => item.Open ( ) );
            // Other entries go to indices 1, 2, 3, … in order, between uxCall at 0 and
            // uxSeparator1; with two linked items the menu reads Call, item 1, item 2, separator.
            contextMenuStrip1.Items.Insert ( it.Value == vm.Number ? 0 : 1 + inserted++, menuItem );
          }
        }

        // With no linked item of the call's own number, uxCall falls back to the localized "Call"
        // label plus the formatted number.
        if ( !vm.Items.Any ( it => PhoneNumberUtil.EqualPhoneNumbers ( it.Value, vm.Number ) ) ) {
          uxCall.Text = string.Format ( "{0}: {1}", language.GetLocalizedString ( "CallHistory_Call" ),
                                         vm.FormattedNumber );
        }

      } else {
        // With no bound row selected the menu does not open at all.
        e.Cancel = true;
      }
    }

    private void uxCall_Click ( object sender, EventArgs e ) {
      if ( uxData.SelectedRows.Count > 0 && uxData.SelectedRows [ 0 ].DataBoundItem != null &&
          uxData.SelectedRows [ 0 ].DataBoundItem is HistoryEntryViewModel ) {
        var vm = (HistoryEntryViewModel)uxData.SelectedRows [ 0 ].DataBoundItem;
        PhoneManager.Instance.Call ( vm.Number );
      }
    }

    /// <summary>
    /// After removal, RefreshList restores the selection by position when the removed call is no
    /// longer returned.
    /// </summary>
    private void uxRemoveFromList_Click ( object sender, EventArgs e ) {
      if ( uxData.SelectedRows.Count > 0 && uxData.SelectedRows [ 0 ].DataBoundItem != null &&
          uxData.SelectedRows [ 0 ].DataBoundItem is HistoryEntryViewModel ) {
        var vm = (HistoryEntryViewModel)uxData.SelectedRows [ 0 ].DataBoundItem;
        PhoneManager.Instance.RemoveCall ( vm.Call );
        RefreshList ( null, null );
      }
    }

    private void CopyNumberMenuButton_Click ( object sender, EventArgs e ) {
      if ( uxData.SelectedRows.Count > 0 && uxData.SelectedRows [ 0 ].DataBoundItem != null &&
         uxData.SelectedRows [ 0 ].DataBoundItem is HistoryEntryViewModel ) {
        var vm = (HistoryEntryViewModel)uxData.SelectedRows [ 0 ].DataBoundItem;
        // The display form of the number is copied, not Number, which is used for dialing.
        Clipboard.SetText ( vm.FormattedNumber );
      }
    }

    /// <summary>
    /// Any mouse button, including the right one, moves the current cell, and with full-row
    /// selection this selects the clicked row.
    /// </summary>
    private void uxData_CellMouseDown ( object sender, DataGridViewCellMouseEventArgs e ) {
      if ( e.ColumnIndex >= 0 && e.RowIndex >= 0 ) {
        uxData.CurrentCell = uxData.Rows [ e.RowIndex ].Cells [ e.ColumnIndex ];
      }
    }

    /// <summary>
    /// The localized type name is used only for the suggested file name, which is the history
    /// title, the type and DateFrom and DateTo as yyyyMMdd, joined by "_" and "-".
    /// </summary>
    private void ExportToFileMenuButton_Click ( object sender, EventArgs e ) {
      string type = null;
      if ( uxTypeAll.Checked ) {
        type = language.GetLocalizedString ( "History_All" );
      } else if ( uxTypeOutgoing.Checked ) {
        type = language.GetLocalizedString ( "History_Outgoing" );
      } else if ( uxTypeIncoming.Checked ) {
        type = language.GetLocalizedString ( "History_Incoming" );
      } else if ( uxTypeMissed.Checked ) {
        type = language.GetLocalizedString ( "History_Missed" );
      } else if ( uxTypePickedUpByGroup.Checked ) {
        type = language.GetLocalizedString ( "History_PickedUpByGroup" );
      }

      using ( var sfd = new SaveFileDialog ( ) ) {
        sfd.Filter = "Comma Separated File|*.csv";
        sfd.OverwritePrompt = true;
        sfd.FileName = string.Format ( "{0}_{1}_{2}-{3}.csv", language.GetLocalizedString ( "MainMenu_History" ), type,
                                       DateFrom.ToString ( "yyyyMMdd" ), DateTo.ToString ( "yyyyMMdd" ) );
        // Cancelling the dialog writes nothing.
        if ( sfd.ShowDialog ( ) == DialogResult.OK ) {
          var output = new StringBuilder ( );
          // Every field, including the last of a row, ends with ";"; TypeColumn has an empty
          // header, so a localized "Type" label is written for it instead.
          foreach ( DataGridViewColumn col in uxData.Columns ) {
            if ( col == TypeColumn ) {
              output.Append ( language.GetLocalizedString ( "CallHistory_Column_Type" ) + ";" );
            }
            else {
              output.Append ( col.HeaderText + ";" );
            }
          }
          output.AppendLine ( );

          // Rows are read in grid order, so the file follows the current filter, date range and
          // sort.
          foreach ( DataGridViewRow row in uxData.Rows ) {
            HistoryEntryViewModel item = null;

            if ( row.DataBoundItem != null ) {
              item = row.DataBoundItem as HistoryEntryViewModel;
            }

            if ( item == null ) {
              continue;
            }

            string r;
            if ( item.Type == CallType.Outgoing) {
              r = language.GetLocalizedString ( "History_Outgoing" );
            }
            else if ( item.Type == CallType.Missed ) {
              r = language.GetLocalizedString ( "History_Missed" );
            } else if ( item.Type == CallType.PickedUpByGroup ) {
              r = language.GetLocalizedString ( "History_PickedUpByGroup" );
            }
            else {
              r = language.GetLocalizedString ( "History_Incoming" );
            }

            // The type is written as a localized word instead of the icon. For the other cells
            // Value is the bound value, not the displayed text, so Date and Started, both bound to
            // Started, get the same value without their d and t formats; a null value becomes an
            // empty field.
            foreach ( DataGridViewCell cell in row.Cells ) {
              if ( cell.ColumnIndex == TypeColumn.Index ) {
                output.Append ( r + ";" );
              }
              else {
                output.Append ( cell.Value + ";" );
              }
            }

            output.AppendLine ( );
          }

          // A blank line ends the file.
          output.AppendLine ();

          try {
            // Characters outside ISO-8859-1 are replaced by the encoder's fallback character.
            File.WriteAllText ( sfd.FileName, output.ToString ( ), Encoding.GetEncoding ( "iso8859-1" ) );
            if ( MessageBox.Show ( language.GetLocalizedString ( "History_OpenExportedFile" ), "Easy CRM Integration", MessageBoxButtons.YesNo,
              MessageBoxIcon.Question ) == DialogResult.Yes ) {
              DesktopUtil.Open ( sfd.FileName );
            }
          }
          catch ( Exception ex ) {
            MessageBox.Show ( language.GetLocalizedString ( "Common_UnableToSaveFile" ) + ": " + ex.Message, "Easy CRM Integration",
                                MessageBoxButtons.OK, MessageBoxIcon.Error );
            LogManager.GetLogger ( ).Error ( "Unable to save file.", ex );
          }
        }
      }
    }
  }
}
