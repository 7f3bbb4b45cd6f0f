using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using telviRo.Application.Services.Interfaces;
using telviRo.Application.ViewModels;
using telviRo.Data.Repositories;
using telviRo.Domain;
using telviRo.Framework;
using telviRo.Framework.Dynamic.Models;

namespace telviRo.Application.Controllers
{
    /// <summary>
    /// Base for the controller of a window built from table rows and lookups. Opening the window
    /// runs the steps below in this order: the rows, the lookups (those named in LookupsRequired
    /// are read through the lookup service), the view models of the window's parts and the
    /// commands; then the rows, lookups and commands are published on the model for binding, and
    /// last come the properties and the window's own set-up.
    /// </summary>
    /// <typeparam name="TViewModel">The window's view model.</typeparam>
    /// <typeparam name="TView">The window's view.</typeparam>
    public abstract class BaseController<TViewModel, TView> : Controller
        where TViewModel : BaseViewModel<TView>
        where TView : IView
    {
        #region Data members
        private Dictionary<string, TableRow> tables = new Dictionary<string, TableRow>();
        private Dictionary<string, string> lookupsRequired = new Dictionary<string, string>();
        private Dictionary<string, ObservableCollection<object>> lookups = new Dictionary<string, ObservableCollection<object>>();
        private Dictionary<string, BaseViewModel> viewModels = new Dictionary<string, BaseViewModel>();
        private Dictionary<string, ICommand> commands = new Dictionary<string, ICommand>();
        #endregion

        #region Properties
        /// <summary>
        /// The window's view model.
        /// </summary>
        protected TViewModel Model { get; set; }

        protected ILookupService LookupService { get; set; }

        /// <summary>
        /// The rows the window edits, by table name.
        /// </summary>
        protected Dictionary<string, TableRow> Tables
        {
            get { return this.tables; }
            set { this.tables = value; }
        }

        /// <summary>
        /// Lookups to read through the lookup service: the key names the lookup on the model, the
        /// value is the lookup type asked for.
        /// </summary>
        protected Dictionary<string, string> LookupsRequired
        {
            get { return this.lookupsRequired; }
            set { this.lookupsRequired = value; }
        }

        /// <summary>
        /// The lookup lists, by name.
        /// </summary>
        protected Dictionary<string, ObservableCollection<object>> Lookups
        {
            get { return this.lookups; }
            set { this.lookups = value; }
        }

        /// <summary>
        /// The view models of the window's parts, by name.
        /// </summary>
        protected Dictionary<string, BaseViewModel> ViewModels
        {
            get { return this.viewModels; }
            set { this.viewModels = value; }
        }

        /// <summary>
        /// The window's commands, by name.
        /// </summary>
        protected Dictionary<string, ICommand> Commands
        {
            get { return this.commands; }
            set { this.commands = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Sets the window up and shows it as a dialog of the parent window; returns when it is
        /// closed.
        /// </summary>
        public void ShowAsMainWindow(IView parentWindow)
        {
            this.Initialize();
            this.Model.ShowDialog(parentWindow);
        }

        /// <summary>
        /// Sets the window up without showing it, so its rows and commands can be used.
        /// </summary>
        public void OpenInHiddenMode()
        {
            this.Initialize();
        }

        /// <summary>
        /// Runs the set-up steps in order.
        /// </summary>
        protected void Initialize()
        {
            this.CreateTable();
            this.CreateLookups();
            this.LookupsRequired.ForEach(l => this.Lookups[l.Key] = new ObservableCollection<object>(this.LookupService.GetLookupFor(l.Value)));
            this.CreateConstantLookups();
            this.CreateFilterLookups();
            this.CreateViewModels();
            this.CreateCommands();

            this.Tables.ForEach(t => this.Model.Tables.AddTableProperty(t.Key, t.Value));
            this.Lookups.ForEach(l => this.Model.Lookups.AddLookupsProperty(l.Key, l.Value));
            this.Commands.Keys.ForEach(k => this.Model.Commands.Property(k, () => this.Commands[k]));

            this.CreateProperties();
            this.CreateUniqueProperties();
            this.PerformSpecificAction();
            this.GetSelectedProcedureData();
        }

        /// <summary>
        /// Adds to the named table model a property holding the LookupValue whose value the
        /// column holds; choosing a value writes it to the column, clearing writes nullValue.
        /// </summary>
        protected void AddPropertyForComboBox(DynamicModelBase tables, string tableName, string propertyName, string lookupType, string lookupForProperty, object nullValue = null)
        {
            var table = tables.GetValue<DynamicModel>(tableName);
            table.Property(propertyName, typeof(LookupValue),
                () => this.Lookups[lookupType].FirstOrDefault(l => (l as LookupValue).Value.Compare(this.Tables[tableName][lookupForProperty])),
                s =>
                {
                    this.Tables[tableName][lookupForProperty] = s != null ? (s as LookupValue).Value : nullValue;
                    table.RaisePropertyChangedEvent(propertyName);
                    table.RaisePropertyChangedEvent(lookupForProperty);
                });
        }

        /// <summary>
        /// Adds to the named table model a property holding the LookupValues whose values the
        /// column holds, joined by the string delimiter; a cleared selection writes an empty string.
        /// </summary>
        protected void AddPropertyForMultipleSelection(DynamicModelBase tables, string tableName, string propertyName, string lookupType, string lookupForProperty)
        {
            tables.GetValue<DynamicModel>(tableName).Property(propertyName, typeof(System.Collections.IEnumerable),
                () =>
                {
                    string value = this.Tables[tableName][lookupForProperty].ToSafeString();
                    if (string.IsNullOrEmpty(value))
                    {
                        return new List<LookupValue>();
                    }

                    return value.Split(new string[] { StringDeclarations.StringDelimiter }, StringSplitOptions.RemoveEmptyEntries)
                        .Select(v => this.Lookups[lookupType].FirstOrDefault(l => (l as LookupValue).Value.Compare(v.Trim())))
                        .Where(l => l != null).ToArray();
                },
                s =>
                {
                    this.Tables[tableName][lookupForProperty] = s != null ? string.Join(StringDeclarations.StringDelimiter, (s as System.Collections.IEnumerable).Cast<LookupValue>().Select(l => l.Value).Where(v => v != null)) : string.Empty;
                });
        }

        /// <summary>
        /// Rows of the window: fill Tables.
        /// </summary>
        protected abstract void CreateTable();

        /// <summary>
        /// Lookups read through the lookup service: fill LookupsRequired.
        /// </summary>
        protected abstract void CreateLookups();

        /// <summary>
        /// Lookups with fixed entries: add them to Lookups.
        /// </summary>
        protected abstract void CreateConstantLookups();

        /// <summary>
        /// Lookups filtered by the rows: add them to Lookups.
        /// </summary>
        protected abstract void CreateFilterLookups();

        /// <summary>
        /// View models of the window's parts: fill ViewModels.
        /// </summary>
        protected abstract void CreateViewModels();

        /// <summary>
        /// Commands of the window: fill Commands.
        /// </summary>
        protected abstract void CreateCommands();

        /// <summary>
        /// Properties shared by the window's parts.
        /// </summary>
        protected abstract void CreateProperties();

        /// <summary>
        /// Properties only this window needs.
        /// </summary>
        protected abstract void CreateUniqueProperties();

        /// <summary>
        /// The window's own set-up once everything is published.
        /// </summary>
        protected abstract void PerformSpecificAction();

        /// <summary>
        /// Loads the data of the selected procedure.
        /// </summary>
        protected abstract void GetSelectedProcedureData();
        #endregion
    }
}
