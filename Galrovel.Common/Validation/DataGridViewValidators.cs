/*
 * Validates the objects bound to a DataGridView's rows and cells and shows the messages as row and
 * cell error text. SetControl captures the UI culture and calls SetGrid, which subscribes to
 * RowValidating and CellValidated. Each handler queues validation on a delegate's BeginInvoke
 * worker, then marshals the ErrorText update back to the grid's thread with Invoke. Besides each
 * row's own item, the grid's data source chain is walked to find the object that owns the bound
 * list, and its uniqueness failures are merged into the results. Dispose detaches both handlers
 * and clears Grid.
 */
namespace Galrovel.Common.Validation
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using System.Linq;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;

    internal class DataGridViewValidators : IControlCustomValidator, IDisposable
    {
        /// <summary>
        /// Reapplied at the start of each validation run, so messages are built in the culture that
        /// was current when SetControl was called.
        /// </summary>
        private CultureInfo _currentUICulture;

        /// <summary>
        /// Doesn't capture the UI culture; SetControl does that before calling here.
        /// </summary>
        public void SetGrid(DataGridView grid)
        {
            this.Grid = grid;
            this.RegisterInGridEvents(grid);
        }

        public DataGridView Grid { get; private set; }

        #region IControlCustomValidator Members

        /// <summary>
        /// The culture is captured before the type check, and any control that isn't a DataGridView
        /// throws ArgumentException.
        /// </summary>
        void IControlCustomValidator.SetControl(Control c)
        {
            _currentUICulture = Thread.CurrentThread.CurrentUICulture;
            var grid = c as DataGridView;
            if (grid == null)
            {
                throw new ArgumentException("Control must be of type DataGridView for this custom validator", "c");
            }

            this.SetGrid(grid);
        }

        public string RuleSet { get; set; }

        Control IControlCustomValidator.Control
        {
            get { return this.Grid; }
        }

        /// <summary>
        /// Runs on the calling thread over every row. Row results, including uniqueness problems
        /// from the parent object, go into the returned results. Cell validation here only
        /// refreshes each cell's ErrorText, and its results are discarded.
        /// </summary>
        public ControlValidationResults ForceValidate()
        {
            var results = new ValidationResults();
            foreach (DataGridViewRow row in this.Grid.Rows)
            {
                results.AddAllResults(this.ValidateRow(row));

                foreach (DataGridViewCell t in row.Cells)
                {
                    this.ValidateCell(t);
                }
            }

            return new ControlValidationResults(results, this.Grid);
        }

        #endregion

        #region IDisposable Members

        private void UnRegisterGridEvents(DataGridView grid)
        {
            grid.RowValidating -= this.grid_RowValidating;
            grid.CellValidated -= this.grid_CellValidated;
        }

        /// <summary>
        /// The handlers are detached before Grid is cleared, so the grid stops calling back into
        /// this object.
        /// </summary>
        public void Dispose()
        {
            this.UnRegisterGridEvents(this.Grid);
            this.Grid = null;
        }

        #endregion

        private void RegisterInGridEvents(DataGridView grid)
        {
            grid.RowValidating += this.grid_RowValidating;
            grid.CellValidated += this.grid_CellValidated;
        }

        private void grid_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            // An index of -1 means a header cell, which has no bound value to validate.
            if (e.RowIndex == -1 || e.ColumnIndex == -1)
            {
                return;
            }
            var grid = this.Grid;
            Action action = () =>
            {
                // The grid may have been emptied before the worker runs, which would put the
                // captured index out of range.
                if (grid.Rows.Count == 0)
                {
                    return;
                }
                this.ValidateCell(grid[e.ColumnIndex, e.RowIndex]);
            };
            // Delegate.BeginInvoke runs the action on a thread-pool thread and returns at once, so
            // the edit isn't held up while validation runs.
            action.BeginInvoke(null, null);
        }

        /// <summary>
        /// Walks from the grid's DataSource through chained BindingSources to the object that owns
        /// the displayed list, and sets dependencyName to the member that names that list. A
        /// non-empty grid DataMember is taken as the name, and a plain data source is then returned
        /// unchanged. Example: the grid's source is a BindingSource with DataMember "Lines" over a
        /// second BindingSource with no DataMember over obj. The walk sets dependencyName to
        /// "Lines" and returns obj. It returns null if no name was ever found.
        /// </summary>
        private object GetDataGirdSourceObject(out string dependencyName)
        {
            dependencyName = Grid.DataMember;

            // True until a member name has been chosen for dependencyName.
            var multiLevelAssign = Grid.DataMember.IsEmpty();
            var dataSource =Grid.DataSource;
            if (dataSource!=null)
            {
                var bs = dataSource as BindingSource;
                if (bs != null)
                {
                    dataSource = bs.DataSource;
                }

                // Each pass looks at bs and the value it points to, and the loop ends once that
                // value is not itself a BindingSource.
                while (bs != null)
                {
                    var nested = dataSource as BindingSource;
                    if (nested != null)
                    {
                        // A BindingSource without a DataMember simply forwards to its inner
                        // source.
                        if (bs.DataMember.IsEmpty())
                        {
                            dataSource = nested.DataSource;
                        }
                        else if (multiLevelAssign)
                        {
                            multiLevelAssign = false;
                            dependencyName = bs.DataMember;
                            dataSource = nested.DataSource;
                        }
                        else
                        {
                            // A name is already chosen, so this DataMember is read as a property
                            // of the nested source's current item.
                            var property = nested.GetItemProperties(null).Cast<PropertyDescriptor>()
                                .Where(pd => pd.Name == bs.DataMember).FirstOrDefault();
                            if (property == null)
                            {
                                // Callers cast the result to IValidatable, and true becomes null,
                                // so the dependency check is skipped.
                                return true; //No need to force validate... this case will cause exception
                            }

                            dataSource = property.GetValue(nested.Current);
                        }
                    }
                    else if (!bs.DataMember.IsEmpty())
                    {
                        if (!multiLevelAssign)
                        {
                            // If the property isn't found, dataSource is left as it was.
                            var propertyInfo = dataSource.GetType().GetProperty(bs.DataMember);
                            if (propertyInfo != null)
                            {
                                dataSource = propertyInfo.GetValue(dataSource, null);
                            }
                        }
                        else
                        {
                            dependencyName = bs.DataMember;
                            multiLevelAssign = false;
                        }
                    }

                    bs = nested;
                }
            }

            return multiLevelAssign ? null : dataSource;
        }

        private void grid_RowValidating(object sender, DataGridViewCellCancelEventArgs e)
        {
            if (e.RowIndex == -1 || e.ColumnIndex == -1)
            {
                return;
            }
            var grid = this.Grid;
            Action action = () =>
            {
                if (grid.Rows.Count == 0)
                {
                    return;
                }
                this.ValidateRow(grid.Rows[e.RowIndex]);
            };
            // The event is never cancelled, because the result only arrives after the handler
            // returns. The user can leave an invalid row and sees only its error text.
            action.BeginInvoke(null, null);
        }

        /// <summary>
        /// Validates one property of the row's item and adds uniqueness failures from the parent
        /// object that involve this column's property. The cell's ErrorText is then set on the
        /// grid's thread. It returns empty results when the column has no DataPropertyName or the
        /// item isn't IValidatable.
        /// </summary>
        private ValidationResults ValidateCell(DataGridViewCell cell)
        {
            
            Thread.CurrentThread.CurrentUICulture = _currentUICulture;
            var propertyName = cell.OwningColumn.DataPropertyName;
            var dataSource = GetDataGirdSourceObject(out string dependencyName) as IValidatable;

            IEnumerable<ValidationResult> dependencyProblems = null;

            if ( dataSource !=null  && !dependencyName.IsEmpty())
            {
                var dependencyResult = dataSource.ValidateProperty(dependencyName, this.RuleSet);
                if (!dependencyResult.IsValid)
                {
                    // The validator's generic type isn't known here, so Properties is read by
                    // reflection; only failures naming this column's property are kept. Where is
                    // deferred and runs when the results are added below.
                    dependencyProblems = dependencyResult.Where(vr => vr.Validator.GetType().IsAClosedTypeOf(typeof(UniqueValidator<>)) &&
                        ((string[])vr.Validator.GetType().GetProperty("Properties").GetValue(vr.Validator, null))
                        .Contains(propertyName));
                }
            }


            var dataBoundItem = cell.OwningRow.DataBoundItem as IValidatable;
            if (propertyName == null || dataBoundItem == null)
            {
                return new ValidationResults();
            }

            var result = dataBoundItem.ValidateProperty(propertyName, this.RuleSet);

            if (dependencyProblems !=null)
                result.AddAllResults (dependencyProblems);

            try
            {
                if (!this.Grid.IsDisposed)
                {
                    // Invoke blocks this worker until the UI thread has applied the text; a null
                    // ErrorText clears the cell's error icon.
                    this.Grid.Invoke(new MethodInvoker(() =>
                                                           {
                                                               cell.ErrorText = result.IsValid ? null : result.GetAllMessages();
                                                           }));
                }
            }
            catch (ObjectDisposedException)
            {
                // Abort because of asynchronous operations
            }
            catch (InvalidOperationException ex)
            {
                // Only exceptions whose message contains that text are dropped; every other
                // InvalidOperationException propagates.
                if (!ex.Message.Contains("Collection was modified"))
                {
                    throw;
                }
            }
            return result;
        }

        /// <summary>
        /// Validates the whole bound item. Unlike ValidateCell, it merges every UniqueValidator
        /// failure on the parent list, not only those naming one property. The row's error text is
        /// the item's messages followed by one line per dependency message.
        /// </summary>
        private ValidationResults ValidateRow(DataGridViewRow row)
        {
            Thread.CurrentThread.CurrentUICulture = _currentUICulture;
            var dataSource = GetDataGirdSourceObject(out string dependencyName) as IValidatable;

            IEnumerable<ValidationResult> dependencyProblems = null;

            if (dataSource != null && !dependencyName.IsEmpty())
            {
                var dependencyResult = dataSource.ValidateProperty(dependencyName, this.RuleSet);
                if (!dependencyResult.IsValid)
                {
                    dependencyProblems = dependencyResult.Where(vr => vr.Validator.GetType().IsAClosedTypeOf(typeof(UniqueValidator<>)));
                }
            }


            var ret = new ValidationResults();

            var stb = new StringBuilder();

            var entity = row.DataBoundItem as IValidatable;

            if (entity != null)
            {
                var result = entity.Validate(this.RuleSet);
                if (!result.IsValid)
                {
                    stb.Append(result.GetAllMessages());
                    ret.AddAllResults(result);
                }
            }

            // The deferred query is enumerated by Any, again by AddAllResults, and again by the
            // loop.
            if (dependencyProblems != null && dependencyProblems.Any())
            {
                ret.AddAllResults(dependencyProblems);
                foreach (var vr in dependencyProblems)
                    stb.AppendLine(vr.Message);
            }

            try
            {
                if (!this.Grid.IsDisposed)
                {
                    this.Grid.Invoke(new MethodInvoker(() =>
                    {
                        if (stb.Length == 0)
                        {
                            row.ErrorText = null;
                        }
                        else
                        {
                            // AppendLine leaves a trailing line break, which is trimmed:
                            // "A\r\nB\r\n" becomes "A\r\nB".
                            row.ErrorText = stb.ToString().TrimEnd('\n', '\r');
                        }

                    }));
                }
            }
            catch (ObjectDisposedException)
            {
                // Abort because of asynchronous operations
            }
            catch (InvalidOperationException ex)
            {
                if (!ex.Message.Contains("Collection was modified"))
                {
                    throw;
                }
            }
            return ret;
        }
    }
}
