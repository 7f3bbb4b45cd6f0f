/*
 * Keeps a four-slot crew editor view model in step with the stored crew records of one chart, the
 * one keyed by chartDetails.PRID. AttachModel subscribes weak property-change handlers for each
 * slot's user, preceptor and student boxes and role, and for the free-text other field, then
 * LoadModelData fills lookup lists and selections from crewService. Each handler saves through
 * crewService, copies crew columns into the shared prMainTableRow, reloads crewList, and copies
 * the slot's PR_CREW row to sibling PR_MAIN rows with the same PARENT_PRID. The isLoading flag
 * marks the controller's own writes to the view model so the handlers skip saving, and AttachModel
 * must run before any handler fires.
 */
namespace telviRo.Application.Controllers
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Threading.Tasks;

    using Domain;

    using telviRo.Data;
    using telviRo.Data.Repositories;
    using telviRo.Framework;
    using telviRo.Framework.Services.Interfaces;

    using Framework;

    using Services.Interfaces;

    using ViewModels;

    /// <summary>
    /// Every service call passes chartDetails.PRID, which is fixed at construction. Crew slots are
    /// told apart by the decimal Id values 1 to 4, and the same numbers are used as row ids in
    /// PR_CREW.
    /// </summary>
    public class CrewController : Controller
    {
        /// <summary>
        /// No-op until an owner replaces it. Called with the PR_MAIN table name after a crew user
        /// or the other field changes, including the view-model writes made while loading.
        /// </summary>
        internal Action<string> UpdateDispatchInformation = tableName => { };

        /// <summary>
        /// No-op until AttachModel swaps in a delegate that reruns LoadModelData and ignores the
        /// table name.
        /// </summary>
        internal Action<string> UpdateSelfTablesData = tableName => { };

        private readonly ICrewService crewService;

        /// <summary>
        /// Null until AttachModel runs, and every handler and loader reads it without a check.
        /// </summary>
        private CrewViewModel crewViewModel;

        private ChartDetails chartDetails;

        /// <summary>
        /// Snapshot of this chart's PR_CREW rows. The save methods choose update or insert, and
        /// DeleteCrew chooses whether to delete, by looking for the slot Id here. That is why
        /// GetCrew reloads it after each write that can add or remove a row.
        /// </summary>
        private ObservableCollection<Crew> crewList;

        /// <summary>
        /// True while the controller writes view-model properties itself. The change handlers then
        /// skip every save, so loading does not write the loaded values back.
        /// </summary>
        private bool isLoading;

        /// <summary>
        /// One-shot flags, one per slot. A flag is set when a student tick is refused and cleared
        /// in code, so the change event raised by that clearing takes the non-student branch of the
        /// slot's PS handler instead of showing the message again.
        /// </summary>
        private bool isCrew1Student;

        private bool isCrew2Student;

        private bool isCrew3Student;

        private bool isCrew4Student;

        /// <summary>
        /// Set by ValidatePreceptor when it unticks another slot's preceptor box. The nested PS
        /// handler triggered by that untick sees true and skips its own ValidatePreceptor, and the
        /// outer handler resets it to false afterwards.
        /// </summary>
        private bool isPreceptorValid;

        /// <summary>
        /// Role lookup values. This stays null until FillCrewRole runs, which happens only when
        /// servicesRole is "1", and GetSelectedCrewRole checks for null before matching.
        /// </summary>
        private LookupValue[] role;

        /// <summary>
        /// Full user lookup; FillCrewUser gives each slot its own list copy of this array.
        /// </summary>
        private LookupValue[] users;

        private IMessageBoxService messageBoxService;

        /// <summary>
        /// Feature switches read once in AttachModel. Only the exact string "1" turns a feature on:
        /// PS boxes need both dataPointPS and servicesPS, and roles need servicesRole.
        /// </summary>
        private string dataPointPS = string.Empty;

        private string servicesPS = string.Empty;

        private string servicesRole = string.Empty;

        /// <summary>
        /// In-memory PR_MAIN row supplied by the caller. Crew columns are written here right after
        /// the matching database update, and its PRID and PARENT_PRID values pick the sibling rows
        /// for propagation.
        /// </summary>
        private TableRow prMainTableRow;

        /// <summary>
        /// Working list handed to ChartModel on every highlight call. The same instance is reused
        /// from background tasks.
        /// </summary>
        private List<string> properties = new List<string>();

        /// <summary>
        /// Only stores dependencies. Nothing is loaded until AttachModel, so no handler may run
        /// before that call.
        /// </summary>
        public CrewController(ChartDetails chartDetails, IUserService userService, ICrewService crewService, IMessageBoxService messageBoxService, IConfigurationService configurationService)
        {
            this.chartDetails = chartDetails;
            this.crewService = crewService;
            this.messageBoxService = messageBoxService;
            this.properties = new List<string>();
        }

        /// <summary>
        /// Order matters here. The view model and row are stored first, then the listeners are
        /// registered, then the switches are read, and only then is data loaded. The view-model
        /// writes during LoadModelData therefore reach the handlers with isLoading set and are not
        /// saved back.
        /// </summary>
        public void AttachModel(CrewViewModel model, TableRow prMainTableRow)
        {
            using (new Tracer("CrewController-AttachModel"))
            {
                this.prMainTableRow = prMainTableRow;
                this.crewViewModel = model;
                // May come back null; InvokeHighlightProperties checks for that before using it.
                this.crewViewModel.ChartModel = FenveVoContext.Current.GetChartModel(this.chartDetails.PRID);

                // Each listener is keyed by property name. Both boxes of a slot go to one PS
                // handler, which uses args.PropertyName to tell the student box from the preceptor
                // box.
                this.AddWeakEventListener(this.crewViewModel, this.OnSelectedCrew1UserChanged, "SelectedCrew1User");
                this.AddWeakEventListener(this.crewViewModel, this.OnSelectedCrew2UserChanged, "SelectedCrew2User");
                this.AddWeakEventListener(this.crewViewModel, this.OnSelectedCrew3UserChanged, "SelectedCrew3User");
                this.AddWeakEventListener(this.crewViewModel, this.OnSelectedCrew4UserChanged, "SelectedCrew4User");
                this.AddWeakEventListener(this.crewViewModel, this.OnCrewOtherChanged, "CrewOther");
                this.AddWeakEventListener(this.crewViewModel, this.OnCrew1PSChanged, "IsCheckedCrew1Preceptor");
                this.AddWeakEventListener(this.crewViewModel, this.OnCrew1PSChanged, "IsCheckedCrew1Student");
                this.AddWeakEventListener(this.crewViewModel, this.OnCrew2PSChanged, "IsCheckedCrew2Preceptor");
                this.AddWeakEventListener(this.crewViewModel, this.OnCrew2PSChanged, "IsCheckedCrew2Student");
                this.AddWeakEventListener(this.crewViewModel, this.OnCrew3PSChanged, "IsCheckedCrew3Preceptor");
                this.AddWeakEventListener(this.crewViewModel, this.OnCrew3PSChanged, "IsCheckedCrew3Student");
                this.AddWeakEventListener(this.crewViewModel, this.OnCrew4PSChanged, "IsCheckedCrew4Preceptor");
                this.AddWeakEventListener(this.crewViewModel, this.OnCrew4PSChanged, "IsCheckedCrew4Student");
                this.AddWeakEventListener(this.crewViewModel, this.OnCrew1RoleChanged, "SelectedCrew1Role");
                this.AddWeakEventListener(this.crewViewModel, this.OnCrew2RoleChanged, "SelectedCrew2Role");
                this.AddWeakEventListener(this.crewViewModel, this.OnCrew3RoleChanged, "SelectedCrew3Role");
                this.AddWeakEventListener(this.crewViewModel, this.OnCrew4RoleChanged, "SelectedCrew4Role");

                // Clear-all wipes every slot in storage, in prMainTableRow and in the view model.
                this.crewViewModel.ClearAllCommand = new RelayCommand<CrewViewModel>(this.ClearAllCommand);

                // These must be read before LoadModelData, which branches on them. ToSafeString
                // gives a string for the comparisons against "1".
                this.dataPointPS = this.crewService.DataPoints[ColumnStringDeclarations.DP_CREW_PS].ToSafeString();
                this.servicesPS = this.crewService.Services[ColumnStringDeclarations.PR_CREW_PS].ToSafeString();
                this.servicesRole = this.crewService.Services[ColumnStringDeclarations.PR_CREW_ROLE].ToSafeString();

                this.LoadModelData();

                // After this, a caller reloading crew data for the chart reruns the full load
                // against the same view model.
                this.UpdateSelfTablesData = tableName =>
                {
                    this.LoadModelData();
                };
            }
        }

        /// <summary>
        /// Runs on the thread pool, so the UI thread does not wait. ChartModel decides from the
        /// table, column and shared properties list whether anything is highlighted, and then
        /// applies the highlight.
        /// </summary>
        private void InvokeHighlightProperties(string tableName, string columnName)
        {
            Task.Factory.StartNew(() =>
            {
                if (this.crewViewModel.ChartModel != null && this.crewViewModel.ChartModel.CanInvokeHighlight(new TableRow(tableName), new System.ComponentModel.PropertyChangedEventArgs(columnName), this.properties))
                {
                    this.crewViewModel.ChartModel.OnChangeHighlightProperty(this.properties, null);
                }
            });
        }

        /// <summary>
        /// GetCrew comes first because the PS and role selectors read crewList. The user and role
        /// lists are filled before their selections are looked up in them. IsRoleVisible is set
        /// before CheckCrewRoleVersion, which changes the single or multiple mode only while roles
        /// are visible.
        /// </summary>
        private void LoadModelData()
        {
            this.GetCrew();
            this.FillCrewUser();

            // When roles are off, role is not refreshed, so it stays null on a first load.
            if (this.servicesRole.Length > 0 && this.servicesRole == "1")
            {
                this.FillCrewRole();
            }

            this.GetSelectedCrewUser();

            // Both switches must be exactly "1". For example, dataPointPS "1" with servicesPS "0"
            // hides the boxes and skips loading them.
            if (this.dataPointPS.Length > 0 && this.dataPointPS == "1" && this.servicesPS.Length > 0 && this.servicesPS == "1")
            {
                this.crewViewModel.IsPSVisible = true;
                this.GetSelectedCrewPS();
            }
            else
            {
                this.crewViewModel.IsPSVisible = false;
            }

            if (this.servicesRole.Length > 0 && this.servicesRole == "1")
            {
                this.crewViewModel.IsRoleVisible = true;
                this.CheckCrewRoleVersion();
                this.GetSelectedCrewRole();
            }
            else
            {
                this.crewViewModel.IsRoleVisible = false;
                // With IsRoleVisible false, CheckCrewRoleVersion reads the version but leaves
                // IsSingleCrewRole and IsMultipleCrewRole unchanged.
                this.CheckCrewRoleVersion();
            }

            // Clears the one-shot PS flags so a reload starts with normal handling of every box.
            this.isCrew1Student = false;
            this.isCrew2Student = false;
            this.isCrew3Student = false;
            this.isCrew4Student = false;
            this.isPreceptorValid = false;
        }

        private void GetCrew()
        {
            using (new Tracer("CrewController-GetCrew"))
            {
                this.crewList = this.crewService.GetCrew(this.chartDetails.PRID);
            }
        }

        private void FillCrewUser()
        {
            using (new Tracer("CrewController-FillCrewUser"))
            {
                // Each slot gets a separate List built from the same array. The entries are the
                // same objects, but changing one list does not change another.
                this.users = this.crewService.GetAllUsers().ToArray();
                this.crewViewModel.Crew1Users = new List<LookupValue>(this.users);
                this.crewViewModel.Crew2Users = new List<LookupValue>(this.users);
                this.crewViewModel.Crew3Users = new List<LookupValue>(this.users);
                this.crewViewModel.Crew4Users = new List<LookupValue>(this.users);
            }
        }

        private void FillCrewRole()
        {
            using (new Tracer("CrewController-FillCrewRole"))
            {
                this.role = this.crewService.GetCrewRole().ToArray();
                this.crewViewModel.Crew1Role = new List<LookupValue>(this.role);
                this.crewViewModel.Crew2Role = new List<LookupValue>(this.role);
                this.crewViewModel.Crew3Role = new List<LookupValue>(this.role);
                this.crewViewModel.Crew4Role = new List<LookupValue>(this.role);
            }
        }

        /// <summary>
        /// Runs under isLoading. Setting each selection still fires the user handler, which looks
        /// up the certificate and calls the dispatch and highlight callbacks but saves nothing.
        /// </summary>
        private void GetSelectedCrewUser()
        {
            using (new Tracer("CrewController-GetSelectedCrewUser"))
            {
                this.isLoading = true;

                var crewUser = this.crewService.GetSelectedCrewUser(this.chartDetails.PRID);

                this.GetSelectedCrew1User(crewUser);
                this.GetSelectedCrew2User(crewUser);
                this.GetSelectedCrew3User(crewUser);
                this.GetSelectedCrew4User(crewUser);

                // Also set under isLoading, so OnCrewOtherChanged skips its save.
                this.crewViewModel.CrewOther = crewUser.CrewOther;

                this.isLoading = false;
            }
        }

        /// <summary>
        /// Matches the string form of each lookup Value against the stored id. If nothing matches,
        /// the result is null and the slot shows no user.
        /// </summary>
        private void GetSelectedCrew1User(Crew crewUser)
        {
            this.crewViewModel.SelectedCrew1User = this.crewViewModel.Crew1Users.Where(c => c.Value.ToString() == crewUser.SelectedCrew1User.ToSafeString()).FirstOrDefault();
        }

        /// <summary>
        /// Searches Crew1Users. All four user lists are built from the same users array, so this
        /// finds the same entry as Crew2Users would.
        /// </summary>
        private void GetSelectedCrew2User(Crew crewUser)
        {
            this.crewViewModel.SelectedCrew2User = this.crewViewModel.Crew1Users.Where(c => c.Value.ToString() == crewUser.SelectedCrew2User.ToSafeString()).FirstOrDefault();
        }

        private void GetSelectedCrew3User(Crew crewUser)
        {
            this.crewViewModel.SelectedCrew3User = this.crewViewModel.Crew1Users.Where(c => c.Value.ToString() == crewUser.SelectedCrew3User.ToSafeString()).FirstOrDefault();
        }

        private void GetSelectedCrew4User(Crew crewUser)
        {
            this.crewViewModel.SelectedCrew4User = this.crewViewModel.Crew1Users.Where(c => c.Value.ToString() == crewUser.SelectedCrew4User.ToSafeString()).FirstOrDefault();
        }

        /// <summary>
        /// Sets the boxes under isLoading so the PS handlers do not write the loaded codes back.
        /// </summary>
        private void GetSelectedCrewPS()
        {
            using (new Tracer("CrewController-GetSelectedCrewPS"))
            {
                this.isLoading = true;

                this.GetSelectedCrew1PS();
                this.GetSelectedCrew2PS();
                this.GetSelectedCrew3PS();
                this.GetSelectedCrew4PS();

                this.isLoading = false;
            }
        }

        /// <summary>
        /// Reads the row with Id 1. PS "P" ticks only the preceptor box and "S" ticks only the
        /// student box. Any other code leaves both boxes as they were, and a missing row clears
        /// both.
        /// </summary>
        private void GetSelectedCrew1PS()
        {
            Crew crew = null;
            crew = this.crewList.Where(c => c.Id == Decimal.One).FirstOrDefault();

            if (crew != null)
            {
                if (crew.PS == "P")
                {
                    this.crewViewModel.IsCheckedCrew1Preceptor = true;
                    this.crewViewModel.IsCheckedCrew1Student = false;
                }
                else if (crew.PS == "S")
                {
                    this.crewViewModel.IsCheckedCrew1Preceptor = false;
                    this.crewViewModel.IsCheckedCrew1Student = true;
                }
            }
            else
            {
                this.crewViewModel.IsCheckedCrew1Student = false;
                this.crewViewModel.IsCheckedCrew1Preceptor = false;
            }
        }

        /// <summary>
        /// Same mapping as slot 1 for the row with Id 2.
        /// </summary>
        private void GetSelectedCrew2PS()
        {
            Crew crew = null;
            crew = this.crewList.Where(c => c.Id == 2).FirstOrDefault();

            if (crew != null)
            {
                if (crew.PS == "P")
                {
                    this.crewViewModel.IsCheckedCrew2Preceptor = true;
                    this.crewViewModel.IsCheckedCrew2Student = false;
                }
                else if (crew.PS == "S")
                {
                    this.crewViewModel.IsCheckedCrew2Preceptor = false;
                    this.crewViewModel.IsCheckedCrew2Student = true;
                }
            }
            else
            {
                this.crewViewModel.IsCheckedCrew2Student = false;
                this.crewViewModel.IsCheckedCrew2Preceptor = false;
            }
        }

        /// <summary>
        /// Same mapping as slot 1 for the row with Id 3.
        /// </summary>
        private void GetSelectedCrew3PS()
        {
            Crew crew = null;
            crew = this.crewList.Where(c => c.Id == 3).FirstOrDefault();

            if (crew != null)
            {
                if (crew.PS == "P")
                {
                    this.crewViewModel.IsCheckedCrew3Preceptor = true;
                    this.crewViewModel.IsCheckedCrew3Student = false;
                }
                else if (crew.PS == "S")
                {
                    this.crewViewModel.IsCheckedCrew3Preceptor = false;
                    this.crewViewModel.IsCheckedCrew3Student = true;
                }
            }
            else
            {
                this.crewViewModel.IsCheckedCrew3Student = false;
                this.crewViewModel.IsCheckedCrew3Preceptor = false;
            }
        }

        /// <summary>
        /// Same mapping as slot 1 for the row with Id 4.
        /// </summary>
        private void GetSelectedCrew4PS()
        {
            Crew crew = null;
            crew = this.crewList.Where(c => c.Id == 4).FirstOrDefault();

            if (crew != null)
            {
                if (crew.PS == "P")
                {
                    this.crewViewModel.IsCheckedCrew4Preceptor = true;
                    this.crewViewModel.IsCheckedCrew4Student = false;
                }
                else if (crew.PS == "S")
                {
                    this.crewViewModel.IsCheckedCrew4Preceptor = false;
                    this.crewViewModel.IsCheckedCrew4Student = true;
                }
            }
            else
            {
                this.crewViewModel.IsCheckedCrew4Student = false;
                this.crewViewModel.IsCheckedCrew4Preceptor = false;
            }
        }

        /// <summary>
        /// For each slot, finds the row by Id and maps its stored role into the current mode. If
        /// neither IsMultipleCrewRole nor IsSingleCrewRole is set, an existing row leaves the
        /// selection untouched. Runs under isLoading so the role handlers save nothing.
        /// </summary>
        private void GetSelectedCrewRole()
        {
            using (new Tracer("CrewController-GetSelectedCrewRole"))
            {
                this.isLoading = true;
                Crew crew = null;

                crew = this.crewList.Where(c => c.Id == Decimal.One).FirstOrDefault();

                if (crew != null && this.role != null)
                {
                    // Multiple mode keeps the lookup entries whose Value matches any of the row's
                    // MultipleRoles. For example, with lookups 10, 20 and 30 and stored roles 30
                    // and 20, the result is [20, 30], in lookup order.
                    if (this.crewViewModel.IsMultipleCrewRole)
                    {
                        var roles = this.role.Where(x =>
                            crew.MultipleRoles.Any(y => y.Role.ToSafeString() == x.Value.ToSafeString()));

                        // SelectedCrewNRole holds a List in multiple mode and a single LookupValue
                        // in single mode. The role handlers cast it back to the matching shape.
                        this.crewViewModel.SelectedCrew1Role = roles.Cast<LookupValue>().ToList();
                    }

                    if (this.crewViewModel.IsSingleCrewRole)
                    {
                        // Single mode picks the first lookup whose Value string equals the row's
                        // Role; no match gives null.
                        this.crewViewModel.SelectedCrew1Role = this.role.Where(r => r.Value.ToSafeString() == crew.Role.ToSafeString()).FirstOrDefault();
                    }
                }
                else
                {
                    // A missing row, or role lookups that were never loaded, clears the slot's
                    // role selection.
                    this.crewViewModel.SelectedCrew1Role = null;
                }

                crew = this.crewList.Where(c => c.Id == 2).FirstOrDefault();

                if (crew != null && this.role != null)
                {
                    if (this.crewViewModel.IsMultipleCrewRole)
                    {
                        var roles = this.role.Where(x =>
                            crew.MultipleRoles.Any(y => y.Role.ToSafeString() == x.Value.ToSafeString()));

                        this.crewViewModel.SelectedCrew2Role = roles.Cast<LookupValue>().ToList();
                    }

                    if (this.crewViewModel.IsSingleCrewRole)
                    {
                        this.crewViewModel.SelectedCrew2Role = this.role.Where(r => r.Value.ToSafeString() == crew.Role.ToSafeString()).FirstOrDefault();
                    }
                }
                else
                {
                    this.crewViewModel.SelectedCrew2Role = null;
                }

                crew = this.crewList.Where(c => c.Id == 3).FirstOrDefault();

                if (crew != null && this.role != null)
                {
                    if (this.crewViewModel.IsMultipleCrewRole)
                    {
                        var roles = this.role.Where(x =>
                            crew.MultipleRoles.Any(y => y.Role.ToSafeString() == x.Value.ToSafeString()));

                        this.crewViewModel.SelectedCrew3Role = roles.Cast<LookupValue>().ToList();
                    }

                    if (this.crewViewModel.IsSingleCrewRole)
                    {
                        this.crewViewModel.SelectedCrew3Role = this.role.Where(r => r.Value.ToSafeString() == crew.Role.ToSafeString()).FirstOrDefault();
                    }
                }
                else
                {
                    this.crewViewModel.SelectedCrew3Role = null;
                }

                crew = this.crewList.Where(c => c.Id == 4).FirstOrDefault();

                if (crew != null && this.role != null)
                {
                    if (this.crewViewModel.IsMultipleCrewRole)
                    {
                        var roles = this.role.Where(x =>
                            crew.MultipleRoles.Any(y => y.Role.ToSafeString() == x.Value.ToSafeString()));

                        this.crewViewModel.SelectedCrew4Role = roles.Cast<LookupValue>().ToList();
                    }

                    if (this.crewViewModel.IsSingleCrewRole)
                    {
                        this.crewViewModel.SelectedCrew4Role = this.role.Where(r => r.Value.ToSafeString() == crew.Role.ToSafeString()).FirstOrDefault();
                    }
                }
                else
                {
                    this.crewViewModel.SelectedCrew4Role = null;
                }

                this.isLoading = false;
            }
        }

        /// <summary>
        /// Version "0" or empty means single-role mode, and "1" means multiple-role mode. Any other
        /// value, or roles being hidden, leaves both flags as they were.
        /// </summary>
        private void CheckCrewRoleVersion()
        {
            var prCrewRoleVersion = this.crewService.Services[ColumnStringDeclarations.PR_CREWROLES_VERSION].ToSafeString();

            if (prCrewRoleVersion.Equals("0") || prCrewRoleVersion.Equals(""))
            {
                if (this.crewViewModel.IsRoleVisible)
                {
                    this.crewViewModel.IsSingleCrewRole = true;
                    this.crewViewModel.IsMultipleCrewRole = false;
                }
            }

            if (prCrewRoleVersion.Equals("1"))
            {
                if (this.crewViewModel.IsRoleVisible)
                {
                    this.crewViewModel.IsSingleCrewRole = false;
                    this.crewViewModel.IsMultipleCrewRole = true;
                }
            }
        }

        /// <summary>
        /// Flow for a user choice: look up the certificate, save it to row 1, reload, and inherit a
        /// preceptor flag if the same user already sits in another slot. Then write CREW1 to
        /// storage and to prMainTableRow. A cleared choice removes row 1 and refreshes the boxes.
        /// </summary>
        private void OnSelectedCrew1UserChanged(object source, PropertyChangedEventArgs args)
        {
            if (this.crewViewModel.SelectedCrew1User != null)
            {
                // The certificate name is shown even while loading. A null certificate shows an
                // empty name.
                var selectedUserCertificate = this.crewService.GetCrewCertificate(this.crewViewModel.SelectedCrew1User.Value.GetDecimal());
                this.crewViewModel.Crew1Certificate = selectedUserCertificate != null ? selectedUserCertificate.CertificateName : string.Empty;

                if (!this.isLoading)
                {
                    // SaveCrewUser does nothing for a null certificate, so a user without one gets
                    // no new PR_CREW row from this step.
                    this.SaveCrewUser(selectedUserCertificate, Decimal.One);
                    // Reload so the duplicate check below reads rows that include the save just
                    // made.
                    this.GetCrew();

                    // Slots are checked in the order 2, 3, 4 and only the first match counts. For
                    // example, the same user in slots 1 and 3 copies slot 3's "P" into slot 1's
                    // preceptor box.
                    if (this.crewViewModel.SelectedCrew2User != null && this.crewViewModel.SelectedCrew1User.Value.GetDecimal() == this.crewViewModel.SelectedCrew2User.Value.GetDecimal())
                    {
                        // This only sets the box. Saving it is left to OnCrew1PSChanged, which is
                        // registered for that property.
                        this.CheckForCrew1Preceptor(this.crewList.FirstOrDefault(c => c.Id == 2));
                    }
                    else if (this.crewViewModel.SelectedCrew3User != null && this.crewViewModel.SelectedCrew1User.Value.GetDecimal() == this.crewViewModel.SelectedCrew3User.Value.GetDecimal())
                    {
                        this.CheckForCrew1Preceptor(this.crewList.FirstOrDefault(c => c.Id == 3));
                    }
                    else if (this.crewViewModel.SelectedCrew4User != null && this.crewViewModel.SelectedCrew1User.Value.GetDecimal() == this.crewViewModel.SelectedCrew4User.Value.GetDecimal())
                    {
                        this.CheckForCrew1Preceptor(this.crewList.FirstOrDefault(c => c.Id == 4));
                    }

                    // Reload again, because the preceptor box change may have written PS rows.
                    this.GetCrew();
                    this.crewService.UpdatePrMainCrew1(this.crewViewModel.SelectedCrew1User.Value, this.chartDetails.PRID);
                    // Mirrors the stored value into the shared row, so the in-memory CREW1 matches
                    // what UpdatePrMainCrew1 wrote.
                    this.prMainTableRow[ColumnStringDeclarations.CREW1] = this.crewViewModel.SelectedCrew1User.Value.GetDecimal();
                }
            }
            else
            {
                // Clearing the user blanks CREW1 in storage and in the row, and deletes the slot's
                // PR_CREW row. It then reloads and resets the PS and role selectors, so the boxes
                // no longer show the removed row.
                if (!this.isLoading)
                {
                    this.crewService.UpdatePrMainCrew1(null, this.chartDetails.PRID);
                    this.prMainTableRow[ColumnStringDeclarations.CREW1] = null;
                    this.DeleteCrew(Decimal.One);
                    this.GetCrew();
                    this.GetSelectedCrewPS();
                    this.GetSelectedCrewRole();
                }

                this.crewViewModel.Crew1Certificate = string.Empty;
            }

            // Runs on both branches, and also during loading.
            this.UpdateDispatchInformation(TableStringDeclarations.PR_MAIN);
            this.InvokeHighlightProperties(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.CREW1);
        }

        /// <summary>
        /// Same flow as slot 1 for slot 2. The duplicate check runs over slots 1, 3 and 4 in that
        /// order.
        /// </summary>
        private void OnSelectedCrew2UserChanged(object source, PropertyChangedEventArgs args)
        {
            if (this.crewViewModel.SelectedCrew2User != null)
            {
                var selectedUserCertificate = this.crewService.GetCrewCertificate(this.crewViewModel.SelectedCrew2User.Value.GetDecimal());
                this.crewViewModel.Crew2Certificate = selectedUserCertificate != null ? selectedUserCertificate.CertificateName : string.Empty;

                if (!this.isLoading)
                {
                    this.SaveCrewUser(selectedUserCertificate, 2);
                    this.GetCrew();

                    if (this.crewViewModel.SelectedCrew1User != null && this.crewViewModel.SelectedCrew2User.Value.GetDecimal() == this.crewViewModel.SelectedCrew1User.Value.GetDecimal())
                    {
                        this.CheckForCrew2Preceptor(this.crewList.FirstOrDefault(c => c.Id == Decimal.One));
                    }
                    else if (this.crewViewModel.SelectedCrew3User != null && this.crewViewModel.SelectedCrew2User.Value.GetDecimal() == this.crewViewModel.SelectedCrew3User.Value.GetDecimal())
                    {
                        this.CheckForCrew2Preceptor(this.crewList.FirstOrDefault(c => c.Id == 3));
                    }
                    else if (this.crewViewModel.SelectedCrew4User != null && this.crewViewModel.SelectedCrew2User.Value.GetDecimal() == this.crewViewModel.SelectedCrew4User.Value.GetDecimal())
                    {
                        this.CheckForCrew2Preceptor(this.crewList.FirstOrDefault(c => c.Id == 4));
                    }

                    this.GetCrew();
                    this.crewService.UpdatePrMainCrew2(this.crewViewModel.SelectedCrew2User.Value, this.chartDetails.PRID);
                    this.prMainTableRow[ColumnStringDeclarations.CREW2] = this.crewViewModel.SelectedCrew2User.Value.GetDecimal();
                }
            }
            else
            {
                if (!this.isLoading)
                {
                    this.crewService.UpdatePrMainCrew2(null, this.chartDetails.PRID);
                    this.prMainTableRow[ColumnStringDeclarations.CREW2] = null;
                    this.DeleteCrew(2);
                    this.GetCrew();
                    this.GetSelectedCrewPS();
                    this.GetSelectedCrewRole();
                }

                this.crewViewModel.Crew2Certificate = string.Empty;
            }

            this.UpdateDispatchInformation(TableStringDeclarations.PR_MAIN);
            this.InvokeHighlightProperties(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.CREW2);
        }

        /// <summary>
        /// Same flow as slot 1 for slot 3. The duplicate check runs over slots 1, 2 and 4 in that
        /// order.
        /// </summary>
        private void OnSelectedCrew3UserChanged(object source, PropertyChangedEventArgs args)
        {
            if (this.crewViewModel.SelectedCrew3User != null)
            {
                var selectedUserCertificate = this.crewService.GetCrewCertificate(this.crewViewModel.SelectedCrew3User.Value.GetDecimal());
                this.crewViewModel.Crew3Certificate = selectedUserCertificate != null ? selectedUserCertificate.CertificateName : string.Empty;

                if (!this.isLoading)
                {
                    this.SaveCrewUser(selectedUserCertificate, 3);
                    this.GetCrew();

                    if (this.crewViewModel.SelectedCrew1User != null && this.crewViewModel.SelectedCrew3User.Value.GetDecimal() == this.crewViewModel.SelectedCrew1User.Value.GetDecimal())
                    {
                        this.CheckForCrew3Preceptor(this.crewList.FirstOrDefault(c => c.Id == Decimal.One));
                    }
                    else if (this.crewViewModel.SelectedCrew2User != null && this.crewViewModel.SelectedCrew3User.Value.GetDecimal() == this.crewViewModel.SelectedCrew2User.Value.GetDecimal())
                    {
                        this.CheckForCrew3Preceptor(this.crewList.FirstOrDefault(c => c.Id == 2));
                    }
                    else if (this.crewViewModel.SelectedCrew4User != null && this.crewViewModel.SelectedCrew3User.Value.GetDecimal() == this.crewViewModel.SelectedCrew4User.Value.GetDecimal())
                    {
                        this.CheckForCrew3Preceptor(this.crewList.FirstOrDefault(c => c.Id == 4));
                    }

                    this.GetCrew();
                    this.crewService.UpdatePrMainCrew3(this.crewViewModel.SelectedCrew3User.Value, this.chartDetails.PRID);
                    this.prMainTableRow[ColumnStringDeclarations.CREW3] = this.crewViewModel.SelectedCrew3User.Value.GetDecimal();
                }
            }
            else
            {
                if (!this.isLoading)
                {
                    this.crewService.UpdatePrMainCrew3(null, this.chartDetails.PRID);
                    this.prMainTableRow[ColumnStringDeclarations.CREW3] = null;
                    this.DeleteCrew(3);
                    this.GetCrew();
                    this.GetSelectedCrewPS();
                    this.GetSelectedCrewRole();
                }

                this.crewViewModel.Crew3Certificate = string.Empty;
            }

            this.UpdateDispatchInformation(TableStringDeclarations.PR_MAIN);
            this.InvokeHighlightProperties(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.CREW3);
        }

        /// <summary>
        /// Same flow as slot 1 for slot 4. The duplicate check runs over slots 1, 2 and 3 in that
        /// order.
        /// </summary>
        private void OnSelectedCrew4UserChanged(object source, PropertyChangedEventArgs args)
        {
            if (this.crewViewModel.SelectedCrew4User != null)
            {
                var selectedUserCertificate = this.crewService.GetCrewCertificate(this.crewViewModel.SelectedCrew4User.Value.GetDecimal());
                this.crewViewModel.Crew4Certificate = selectedUserCertificate != null ? selectedUserCertificate.CertificateName : string.Empty;

                if (!this.isLoading)
                {
                    this.SaveCrewUser(selectedUserCertificate, 4);
                    this.GetCrew();

                    if (this.crewViewModel.SelectedCrew1User != null && this.crewViewModel.SelectedCrew4User.Value.GetDecimal() == this.crewViewModel.SelectedCrew1User.Value.GetDecimal())
                    {
                        this.CheckForCrew4Preceptor(this.crewList.FirstOrDefault(c => c.Id == Decimal.One));
                    }
                    else if (this.crewViewModel.SelectedCrew2User != null && this.crewViewModel.SelectedCrew4User.Value.GetDecimal() == this.crewViewModel.SelectedCrew2User.Value.GetDecimal())
                    {
                        this.CheckForCrew4Preceptor(this.crewList.FirstOrDefault(c => c.Id == 2));
                    }
                    else if (this.crewViewModel.SelectedCrew3User != null && this.crewViewModel.SelectedCrew4User.Value.GetDecimal() == this.crewViewModel.SelectedCrew3User.Value.GetDecimal())
                    {
                        this.CheckForCrew4Preceptor(this.crewList.FirstOrDefault(c => c.Id == 3));
                    }

                    this.GetCrew();
                    this.crewService.UpdatePrMainCrew4(this.crewViewModel.SelectedCrew4User.Value, this.chartDetails.PRID);
                    this.prMainTableRow[ColumnStringDeclarations.CREW4] = this.crewViewModel.SelectedCrew4User.Value.GetDecimal();
                }
            }
            else
            {
                if (!this.isLoading)
                {
                    this.crewService.UpdatePrMainCrew4(null, this.chartDetails.PRID);
                    this.prMainTableRow[ColumnStringDeclarations.CREW4] = null;
                    this.DeleteCrew(4);
                    this.GetCrew();
                    this.GetSelectedCrewPS();
                    this.GetSelectedCrewRole();
                }

                this.crewViewModel.Crew4Certificate = string.Empty;
            }

            this.UpdateDispatchInformation(TableStringDeclarations.PR_MAIN);
            this.InvokeHighlightProperties(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.CREW4);
        }

        /// <summary>
        /// Calls the delete only when the snapshot still has the row. It then propagates all four
        /// slots to siblings, not just this one.
        /// </summary>
        private void DeleteCrew(decimal id)
        {
            if (this.crewList.Where(c => c.Id == id).Count() > 0)
            {
                this.crewService.DeleteCrew(id, this.chartDetails.PRID);
            }

            this.UpdateAssociatedPatientsDetails();
        }

        /// <summary>
        /// Keeps the row for the slot Id: updates the certificate id and state when crewList
        /// already holds the row, otherwise inserts it. After either, the slot is copied to sibling
        /// charts. A null certificate makes this a no-op.
        /// </summary>
        private void SaveCrewUser(Crew selectedUserCertificate, decimal id)
        {
            if (selectedUserCertificate != null)
            {
                if (this.crewList.Where(c => c.Id == id).Count() > 0)
                {
                    this.crewService.UpdateCrewLevelState(selectedUserCertificate.CertificateId, selectedUserCertificate.CertificateState, id, this.chartDetails.PRID);
                }
                else
                {
                    this.crewService.InsertCrewLevelState(selectedUserCertificate.CertificateId, id, selectedUserCertificate.CertificateState, this.chartDetails.PRID);
                }

                this.UpdateAssociatedPatientsDetails(id);
            }
        }

        /// <summary>
        /// Only ever ticks the box. A null row or a non-"P" code leaves it unchanged.
        /// </summary>
        private void CheckForCrew1Preceptor(Crew checkPreceptor)
        {
            if (checkPreceptor != null)
            {
                if (checkPreceptor.PS == "P")
                {
                    this.crewViewModel.IsCheckedCrew1Preceptor = true;
                }
            }
        }

        private void CheckForCrew2Preceptor(Crew checkPreceptor)
        {
            if (checkPreceptor != null)
            {
                if (checkPreceptor.PS == "P")
                {
                    this.crewViewModel.IsCheckedCrew2Preceptor = true;
                }
            }
        }

        private void CheckForCrew3Preceptor(Crew checkPreceptor)
        {
            if (checkPreceptor != null)
            {
                if (checkPreceptor.PS == "P")
                {
                    this.crewViewModel.IsCheckedCrew3Preceptor = true;
                }
            }
        }

        private void CheckForCrew4Preceptor(Crew checkPreceptor)
        {
            if (checkPreceptor != null)
            {
                if (checkPreceptor.PS == "P")
                {
                    this.crewViewModel.IsCheckedCrew4Preceptor = true;
                }
            }
        }

        /// <summary>
        /// Rules for slot 1's boxes. A student tick is kept only when another slot already holds
        /// "P"; otherwise the tick is refused with a message. Ticking or unticking the preceptor
        /// box takes another slot's "P" away and then saves this slot. Ignored while loading.
        /// </summary>
        private void OnCrew1PSChanged(object source, PropertyChangedEventArgs args)
        {
            if (!this.isLoading)
            {
                // isCrew1Student true means this event came from the handler clearing the student
                // box itself, so it falls through to the else branch.
                if (args.PropertyName == "IsCheckedCrew1Student" && !this.isCrew1Student)
                {
                    // Another slot holds "P", so a student tick is accepted. It saves from the
                    // preceptor box, for example false, which stores "S".
                    if (this.crewList.Where(c => c.Id != Decimal.One).Where(d => d.PS == "P").Count() > 0)
                    {
                        this.SavePS(1, this.crewViewModel.IsCheckedCrew1Preceptor);
                    }
                    else if (this.crewViewModel.IsCheckedCrew1Student)
                    {
                        // There is no preceptor, so the student tick is refused. The flag is set
                        // before the box is cleared so the event raised by clearing it is not
                        // refused again.
                        this.messageBoxService.ShowOk(StringDeclarations.Information, MessageDeclarations.PreceptorSelectMessage, CustomDialogIcon.Information);
                        this.isCrew1Student = true;
                        this.crewViewModel.IsCheckedCrew1Student = false;
                    }
                }
                else
                {
                    // Skipped when this handler is itself nested inside another slot's
                    // ValidatePreceptor. This also runs when the preceptor box is unticked.
                    if (!this.isPreceptorValid)
                    {
                        this.ValidatePreceptor(1);
                        // Reset right after, so the next event from the user runs the check again.
                        this.isPreceptorValid = false;
                    }

                    // Saves "P" or "S" from the preceptor box's current value.
                    this.SavePS(1, this.crewViewModel.IsCheckedCrew1Preceptor);
                    this.isCrew1Student = false;
                    // Leaves the student box clear on this path, so it and the preceptor box are
                    // not both ticked.
                    this.crewViewModel.IsCheckedCrew1Student = false;
                }

                // Reload so later existence checks see any row inserted by SavePS.
                this.GetCrew();
            }
        }

        /// <summary>
        /// Same rules as slot 1 for slot 2.
        /// </summary>
        private void OnCrew2PSChanged(object source, PropertyChangedEventArgs args)
        {
            if (!this.isLoading)
            {
                if (args.PropertyName == "IsCheckedCrew2Student" && !this.isCrew2Student)
                {
                    if (this.crewList.Where(c => c.Id != 2).Where(d => d.PS == "P").Count() > 0)
                    {
                        this.SavePS(2, this.crewViewModel.IsCheckedCrew2Preceptor);
                    }
                    else if (this.crewViewModel.IsCheckedCrew2Student)
                    {
                        this.messageBoxService.ShowOk(StringDeclarations.Information, MessageDeclarations.PreceptorSelectMessage, CustomDialogIcon.Information);
                        this.isCrew2Student = true;
                        this.crewViewModel.IsCheckedCrew2Student = false;
                    }
                }
                else
                {
                    if (!this.isPreceptorValid)
                    {
                        this.ValidatePreceptor(2);
                        this.isPreceptorValid = false;
                    }

                    this.SavePS(2, this.crewViewModel.IsCheckedCrew2Preceptor);
                    this.isCrew2Student = false;
                    this.crewViewModel.IsCheckedCrew2Student = false;
                }

                this.GetCrew();
            }
        }

        /// <summary>
        /// Same rules as slot 1 for slot 3.
        /// </summary>
        private void OnCrew3PSChanged(object source, PropertyChangedEventArgs args)
        {
            if (!this.isLoading)
            {
                if (args.PropertyName == "IsCheckedCrew3Student" && !this.isCrew3Student)
                {
                    if (this.crewList.Where(c => c.Id != 3).Where(d => d.PS == "P").Count() > 0)
                    {
                        this.SavePS(3, this.crewViewModel.IsCheckedCrew3Preceptor);
                    }
                    else if (this.crewViewModel.IsCheckedCrew3Student)
                    {
                        this.messageBoxService.ShowOk(StringDeclarations.Information, MessageDeclarations.PreceptorSelectMessage, CustomDialogIcon.Information);
                        this.isCrew3Student = true;
                        this.crewViewModel.IsCheckedCrew3Student = false;
                    }
                }
                else
                {
                    if (!this.isPreceptorValid)
                    {
                        this.ValidatePreceptor(3);
                        this.isPreceptorValid = false;
                    }

                    this.SavePS(3, this.crewViewModel.IsCheckedCrew3Preceptor);
                    this.isCrew3Student = false;
                    this.crewViewModel.IsCheckedCrew3Student = false;
                }

                this.GetCrew();
            }
        }

        /// <summary>
        /// Same rules as slot 1 for slot 4.
        /// </summary>
        private void OnCrew4PSChanged(object source, PropertyChangedEventArgs args)
        {
            if (!this.isLoading)
            {
                if (args.PropertyName == "IsCheckedCrew4Student" && !this.isCrew4Student)
                {
                    if (this.crewList.Where(c => c.Id != 4).Where(d => d.PS == "P").Count() > 0)
                    {
                        this.SavePS(4, this.crewViewModel.IsCheckedCrew4Preceptor);
                    }
                    else if (this.crewViewModel.IsCheckedCrew4Student)
                    {
                        this.messageBoxService.ShowOk(StringDeclarations.Information, MessageDeclarations.PreceptorSelectMessage, CustomDialogIcon.Information);
                        this.isCrew4Student = true;
                        this.crewViewModel.IsCheckedCrew4Student = false;
                    }
                }
                else
                {
                    if (!this.isPreceptorValid)
                    {
                        this.ValidatePreceptor(4);
                        this.isPreceptorValid = false;
                    }

                    this.SavePS(4, this.crewViewModel.IsCheckedCrew4Preceptor);
                    this.isCrew4Student = false;
                    this.crewViewModel.IsCheckedCrew4Student = false;
                }

                this.GetCrew();
            }
        }

        /// <summary>
        /// Finds the first other slot stored with "P" and unticks its preceptor box. The box's own
        /// handler then saves that slot as "S". The flag is set before the untick, so the nested
        /// handler does not run this check again.
        /// </summary>
        private void ValidatePreceptor(int id)
        {
            var crew = this.crewList.Where(c => c.Id != id).Where(c => c.PS == "P").FirstOrDefault();

            if (crew != null)
            {
                this.isPreceptorValid = true;

                if (crew.Id == Decimal.One)
                {
                    this.crewViewModel.IsCheckedCrew1Preceptor = false;
                }
                else if (crew.Id == 2)
                {
                    this.crewViewModel.IsCheckedCrew2Preceptor = false;
                }
                else if (crew.Id == 3)
                {
                    this.crewViewModel.IsCheckedCrew3Preceptor = false;
                }
                else if (crew.Id == 4)
                {
                    this.crewViewModel.IsCheckedCrew4Preceptor = false;
                }
            }
        }

        /// <summary>
        /// Code is "P" when the preceptor flag is true and "S" otherwise. For example, SavePS(2,
        /// false) updates row 2 to "S", or inserts it if crewList has no row 2. The slot is then
        /// copied to siblings.
        /// </summary>
        private void SavePS(int id, bool isPreceptorChecked)
        {
            if (this.crewList.Where(c => c.Id == id).Count() > 0)
            {
                this.crewService.UpdateCrewLevel(isPreceptorChecked ? "P" : "S", id, this.chartDetails.PRID);
            }
            else
            {
                this.crewService.InsertCrewLevel(isPreceptorChecked ? "P" : "S", id, this.chartDetails.PRID);
            }

            this.UpdateAssociatedPatientsDetails(id);
        }

        /// <summary>
        /// Single mode saves the chosen LookupValue, and does nothing when none is chosen. Multiple
        /// mode stores the first chosen role as the slot's single role and replaces the whole
        /// multiple-role set. Ignored while loading.
        /// </summary>
        private void OnCrew1RoleChanged(object source, PropertyChangedEventArgs args)
        {
            if (!this.isLoading)
            {
                if (this.crewViewModel.IsSingleCrewRole)
                {
                    var selectedCrewRole = this.crewViewModel.SelectedCrew1Role as LookupValue;

                    if (selectedCrewRole != null)
                    {
                        this.SaveRole(1, selectedCrewRole);
                    }
                }

                if (this.crewViewModel.IsMultipleCrewRole)
                {
                    // The selection is expected to be a list in multiple mode, as
                    // GetSelectedCrewRole sets it.
                    var selectedMultipleCrewRoles = ((IEnumerable)this.crewViewModel.SelectedCrew1Role).Cast<LookupValue>().ToList();

                    if (selectedMultipleCrewRoles != null)
                    {
                        // An empty selection skips SaveRole, but SaveMultipleCrewRoles still runs
                        // and removes every stored role for the slot.
                        var firstRoleSelected = selectedMultipleCrewRoles.FirstOrDefault();

                        if (firstRoleSelected != null)
                        {
                            this.SaveRole(1, firstRoleSelected);
                        }

                        this.SaveMultipleCrewRoles(1, selectedMultipleCrewRoles);
                    }
                }

                this.GetCrew();
            }
        }

        /// <summary>
        /// Same handling as slot 1 for slot 2.
        /// </summary>
        private void OnCrew2RoleChanged(object source, PropertyChangedEventArgs args)
        {
            if (!this.isLoading)
            {
                if (this.crewViewModel.IsSingleCrewRole)
                {
                    var selectedCrewRole = this.crewViewModel.SelectedCrew2Role as LookupValue;

                    if (selectedCrewRole != null)
                    {
                        this.SaveRole(2, selectedCrewRole);
                    }
                }

                if (this.crewViewModel.IsMultipleCrewRole)
                {
                    var selectedMultipleCrewRoles = ((IEnumerable)this.crewViewModel.SelectedCrew2Role).Cast<LookupValue>().ToList();

                    if (selectedMultipleCrewRoles != null)
                    {
                        var firstRoleSelected = selectedMultipleCrewRoles.FirstOrDefault();

                        if (firstRoleSelected != null)
                        {
                            this.SaveRole(2, firstRoleSelected);
                        }

                        this.SaveMultipleCrewRoles(2, selectedMultipleCrewRoles);
                    }
                }

                this.GetCrew();
            }
        }

        /// <summary>
        /// Same handling as slot 1 for slot 3.
        /// </summary>
        private void OnCrew3RoleChanged(object source, PropertyChangedEventArgs args)
        {
            if (!this.isLoading)
            {
                if (this.crewViewModel.IsSingleCrewRole)
                {
                    var selectedCrewRole = this.crewViewModel.SelectedCrew3Role as LookupValue;

                    if (selectedCrewRole != null)
                    {
                        this.SaveRole(3, selectedCrewRole);
                    }
                }

                if (this.crewViewModel.IsMultipleCrewRole)
                {
                    var selectedMultipleCrewRoles = ((IEnumerable)this.crewViewModel.SelectedCrew3Role).Cast<LookupValue>().ToList();

                    if (selectedMultipleCrewRoles != null)
                    {
                        var firstRoleSelected = selectedMultipleCrewRoles.FirstOrDefault();

                        if (firstRoleSelected != null)
                        {
                            this.SaveRole(3, firstRoleSelected);
                        }

                        this.SaveMultipleCrewRoles(3, selectedMultipleCrewRoles);
                    }
                }

                this.GetCrew();
            }
        }

        /// <summary>
        /// Same handling as slot 1 for slot 4.
        /// </summary>
        private void OnCrew4RoleChanged(object source, PropertyChangedEventArgs args)
        {
            if (!this.isLoading)
            {
                if (this.crewViewModel.IsSingleCrewRole)
                {
                    var selectedCrewRole = this.crewViewModel.SelectedCrew4Role as LookupValue;

                    if (selectedCrewRole != null)
                    {
                        this.SaveRole(4, selectedCrewRole);
                    }
                }

                if (this.crewViewModel.IsMultipleCrewRole)
                {
                    var selectedMultipleCrewRoles = ((IEnumerable)this.crewViewModel.SelectedCrew4Role).Cast<LookupValue>().ToList();

                    if (selectedMultipleCrewRoles != null)
                    {
                        var firstRoleSelected = selectedMultipleCrewRoles.FirstOrDefault();

                        if (firstRoleSelected != null)
                        {
                            this.SaveRole(4, firstRoleSelected);
                        }

                        this.SaveMultipleCrewRoles(4, selectedMultipleCrewRoles);
                    }
                }

                this.GetCrew();
            }
        }

        /// <summary>
        /// Updates the Role column when crewList holds the slot's row, otherwise inserts a row with
        /// the role. The slot is then copied to siblings.
        /// </summary>
        private void SaveRole(int id, LookupValue selectedCrewRole)
        {
            if (this.crewList.Where(c => c.Id == id).Count() > 0)
            {
                this.crewService.UpdateCrewRole(selectedCrewRole.Value, id, this.chartDetails.PRID);
            }
            else
            {
                this.crewService.InsertCrewRole(selectedCrewRole.Value, id, this.chartDetails.PRID);
            }

            this.UpdateAssociatedPatientsDetails(id);
        }

        private void SaveMultipleCrewRoles(int id, List<LookupValue> multipleRoles)
        {
            // Delete first, then insert each chosen role, so the stored set matches the list
            // exactly. For example, going from {10, 20} to {20} leaves only 20.
            this.crewService.DeleteMultipleCrewRole(id, this.chartDetails.PRID);

            foreach (var role in multipleRoles)
            {
                this.crewService.InsertMultipleCrewRole(role.Value, id, this.chartDetails.PRID);
            }
        }

        /// <summary>
        /// Writes the free text to storage and then to prMainTableRow, and refreshes dispatch and
        /// highlights. Ignored while loading.
        /// </summary>
        private void OnCrewOtherChanged(object source, PropertyChangedEventArgs args)
        {
            if (!this.isLoading)
            {
                this.crewService.UpdatePrMainCrewOther(this.crewViewModel.CrewOther, this.chartDetails.PRID);
                this.prMainTableRow[ColumnStringDeclarations.CREW_OTHER] = this.crewViewModel.CrewOther;

                this.UpdateDispatchInformation(TableStringDeclarations.PR_MAIN);
                this.InvokeHighlightProperties(TableStringDeclarations.PR_MAIN, ColumnStringDeclarations.CREW_OTHER);
            }
        }

        /// <summary>
        /// Each slot is deleted in storage without checking crewList, its CREW column is blanked in
        /// storage and in the row, and its selection is set to null. Because isLoading is false, a
        /// selection that was set also fires that slot's null branch.
        /// </summary>
        private void ClearAllCommand(CrewViewModel model)
        {
            using (new Tracer("CrewController-ClearAllCommand"))
            {
                // Crew 1
                this.crewService.DeleteCrew(Decimal.One, this.chartDetails.PRID);
                this.crewService.UpdatePrMainCrew1(null, this.chartDetails.PRID);
                this.prMainTableRow[ColumnStringDeclarations.CREW1] = null;
                this.crewViewModel.SelectedCrew1User = null;

                // Crew 2
                this.crewService.DeleteCrew(2, this.chartDetails.PRID);
                this.crewService.UpdatePrMainCrew2(null, this.chartDetails.PRID);
                this.prMainTableRow[ColumnStringDeclarations.CREW2] = null;
                this.crewViewModel.SelectedCrew2User = null;

                // Crew 3
                this.crewService.DeleteCrew(3, this.chartDetails.PRID);
                this.crewService.UpdatePrMainCrew3(null, this.chartDetails.PRID);
                this.prMainTableRow[ColumnStringDeclarations.CREW3] = null;
                this.crewViewModel.SelectedCrew3User = null;

                // Crew 4
                this.crewService.DeleteCrew(4, this.chartDetails.PRID);
                this.crewService.UpdatePrMainCrew4(null, this.chartDetails.PRID);
                this.prMainTableRow[ColumnStringDeclarations.CREW4] = null;
                this.crewViewModel.SelectedCrew4User = null;

                // The other field gets the same treatment, clearing storage, row and view model.
                this.crewService.UpdatePrMainCrewOther(null, this.chartDetails.PRID);
                this.prMainTableRow[ColumnStringDeclarations.CREW_OTHER] = null;
                this.crewViewModel.CrewOther = null;

                // Reload and refresh the boxes so they show no rows, then propagate every slot to
                // the siblings.
                this.GetCrew();
                this.GetSelectedCrewPS();
                this.GetSelectedCrewRole();

                this.UpdateDispatchInformation(TableStringDeclarations.PR_MAIN);
                this.UpdateAssociatedPatientsDetails();
            }
        }

        /// <summary>
        /// Slot ids 1 to 4; the bound i &lt; 5 includes 4.
        /// </summary>
        private void UpdateAssociatedPatientsDetails()
        {
            for (var i = 1; i < 5; i++)
            {
                this.UpdateAssociatedPatientsDetails(i);
            }
        }

        /// <summary>
        /// Siblings are PR_MAIN rows in the context table with a different PRID but an equal
        /// PARENT_PRID. For each sibling, this chart's PR_CREW row for crewId is copied over, or
        /// the sibling's row is deleted if this chart has none. For example, chart 7 with parent 3
        /// copies slot 2 to chart 8, whose parent is also 3.
        /// </summary>
        private void UpdateAssociatedPatientsDetails(decimal crewId)
        {
            decimal prId = this.prMainTableRow[ColumnStringDeclarations.PRID].GetDecimal();
            decimal parentPrId = this.prMainTableRow["PARENT_PRID"].GetDecimal();

            // With no context table, or with no siblings, nothing is propagated.
            if (FenveVoContext.Current.PrMainDataTable != null && FenveVoContext.Current.PrMainDataTable.Select().Where(dr => dr[ColumnStringDeclarations.PRID].GetDecimal() != prId && dr["PARENT_PRID"].GetDecimal().Equals(parentPrId)).Count() > 0)
            {
                FenveVoContext.Current.PrMainDataTable.Select().Where(dr => dr[ColumnStringDeclarations.PRID].GetDecimal() != prId && dr["PARENT_PRID"].GetDecimal().Equals(parentPrId)).ForEach(p =>
                {
                    // Both rows are looked up by PRID and crew ID inside the loop, so each sibling
                    // gets the source row as stored at that moment.
                    var sourceDataRow = this.crewService.GetTableRow(TableStringDeclarations.PR_CREW, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, prId }, { ColumnStringDeclarations.ID, crewId } });
                    var destinationDataRow = this.crewService.GetTableRow(TableStringDeclarations.PR_CREW, new Dictionary<string, object> { { ColumnStringDeclarations.PRID, p[ColumnStringDeclarations.PRID] }, { ColumnStringDeclarations.ID, crewId } });

                    if (sourceDataRow != null)
                    {
                        if (destinationDataRow == null)
                        {
                            // The sibling has no row for this slot yet, so a blank PR_CREW row is
                            // filled instead.
                            destinationDataRow = DataContext.Current.Query("PR_CREW").SelectAllColumns().EmptyRow();
                        }

                        // Skips the key column and PRID, so the sibling keeps its own identity.
                        UpdateTableRow(sourceDataRow, destinationDataRow, new[] { ColumnStringDeclarations.SQL_PR_CREW_ID, ColumnStringDeclarations.PRID });

                        // Set explicitly, because a new blank row has neither value.
                        destinationDataRow[ColumnStringDeclarations.ID] = crewId;
                        destinationDataRow[ColumnStringDeclarations.PRID] = p[ColumnStringDeclarations.PRID];

                        this.crewService.SaveTableRow(
                            destinationDataRow,
                            TableStringDeclarations.PR_CREW,
                            ColumnStringDeclarations.SQL_PR_CREW_ID,
                            ColumnStringDeclarations.SQL_PR_CREW_ID);
                    }
                    else
                    {
                        // The source slot is empty, so the sibling's copy is removed to match.
                        if (destinationDataRow != null)
                        {
                            this.crewService.DeleteRow(destinationDataRow, "PR_CREW");
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Copies each property name of copyTo from copyFrom, except the names in avoidColumns. A
        /// non-empty columnsToCopy further limits the copy to those names. avoidColumns must not be
        /// null, because LINQ Where throws on a null source.
        /// </summary>
        internal static void UpdateTableRow(TableRow copyFrom, TableRow copyTo, string[] avoidColumns, string[] columnsToCopy = null)
        {
            if (columnsToCopy != null && columnsToCopy.Count() > 0)
            {
                copyTo.PropertyNames.ForEach(p =>
                {
                    if (avoidColumns.Where(c => c == p).Count() == 0 && columnsToCopy.Contains(p))
                    {
                        copyTo[p] = copyFrom[p];
                    }
                });
            }
            else
            {
                // Without columnsToCopy, every destination column not avoided is copied, so
                // copyFrom must have each of copyTo's columns.
                copyTo.PropertyNames.ForEach(p =>
                {
                    if (avoidColumns.Where(c => c == p).Count() == 0)
                    {
                        copyTo[p] = copyFrom[p];
                    }
                });
            }
        }
    }
}
