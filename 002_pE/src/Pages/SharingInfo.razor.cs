using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.RenderTree;
using Microsoft.AspNetCore.Components.Web;
using pE;
using pE.Components;
using pE.Models;
using pE.Services;
using pE.Services.AppState;
using pE.Services.Dam;
using pE.Services.Platform;
using pE.Services.SqlClient;
using pE.Utility;
using p11.UI;
using p11.UI.Services;
using System.Text.Encodings.Web;
using System.Text.Json;
using AppState = pE.Services.AppState;

namespace pE.Pages
{
    /// <summary>
    /// The markup is built by hand in BuildRenderTree. Data is loaded only on the first
    /// OnAfterRenderAsync, so the first frame shows an empty table and no external-share section.
    /// </summary>
    public class SharingInfo : ComponentBase
    {
        /// <summary>
        /// Invoked by the Manage button. If no value cascades under this name, the button does
        /// nothing.
        /// </summary>
        [CascadingParameter(Name = "OpenModalCallback")] public Action? OpenModalCallback { get; set; }

        [Parameter] public string UnixTS { get; set; } = null!;
        /// <summary>
        /// Only a gate: the external-share section also needs Title and Text to be loaded.
        /// </summary>
        [Parameter] public bool ShareExternally { get; set; }
        /// <summary>
        /// After a successful save, it receives true when no user is checked and false otherwise.
        /// </summary>
        [Parameter] public EventCallback<bool> OnClickSave { get; set; }

        [Inject] IAppStateBase _appState { get; set; } = null!;
        [Inject] private IPlatformBase _platform { get; set; } = null!;
        [Inject] private IMessageBoxService _messageBoxService { get; set; } = null!;
        [Inject] private IDamBase _dam { get; set; } = null!;

        /// <summary>
        /// Filled only by OnCheckedSharingUser, so a Save before any checkbox change sends an empty
        /// string.
        /// </summary>
        string JsonSharingUsers = string.Empty;
        List<SharingInfoModel> list_SharingUsers = new List<SharingInfoModel>();

        /// <summary>
        /// Title and Text stay null until LoadShareExternallyData gets a non-empty value, which
        /// keeps the external-share section hidden.
        /// </summary>
        private string Title = null!;
        private string Text = null!;
        /// <summary>
        /// Starts true, so the first render copies the loaded text to the clipboard straight away.
        /// </summary>
        private bool IsTextCopyToClipboard = true;

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "card");

            builder.OpenElement(2, "div");
            builder.AddAttribute(3, "class", "card-header");
            builder.OpenElement(4, "h5");
            builder.AddContent(5, _appState.T("Existing sharing users"));
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(7, "div");
            builder.AddAttribute(8, "class", "card-body");
            builder.OpenElement(9, "div");
            builder.AddAttribute(10, "class", "d-flex flex-column gap-4");

            // The user table and the Save, Cancel and Manage buttons appear only for non-local
            // storage, matching the data load in OnAfterRenderAsync.
            if (_appState.StorageLocation != AppState.STORAGE_LOCATION.LOCAL)
            {
                builder.OpenElement(11, "div");
                builder.AddAttribute(12, "class", "table-responsive");
                builder.OpenElement(13, "table");
                builder.AddAttribute(14, "class", "table table-hover align-middle mb-0");

                builder.OpenElement(15, "thead");
                builder.OpenElement(16, "tr");
                // The two empty header cells line up with each row's checkbox cell and its empty
                // spacer cell, so that Alias sits above the alias column.
                builder.AddMarkupContent(17, "<th scope=\"col\" class=\"py-3 ps-3\" style=\"width: 1%; white-space: nowrap;\"></th>"
                    + "<th scope=\"col\" class=\"py-3 ps-3\" style=\"width: 1%; white-space: nowrap;\"></th>");
                builder.OpenElement(18, "th");
                builder.AddAttribute(19, "scope", "col");
                builder.AddAttribute(20, "class", "py-3");
                builder.AddContent(21, _appState.T("Alias"));
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(23, "tbody");
                foreach (SharingInfoModel item in list_SharingUsers ?? new List<SharingInfoModel>())
                {
                    builder.OpenElement(24, "tr");

                    builder.OpenElement(25, "td");
                    builder.AddAttribute(26, "class", "py-2 ps-3");
                    builder.AddAttribute(27, "style", "width: 1%; white-space: nowrap;");
                    builder.OpenElement(28, "div");
                    builder.AddAttribute(29, "class", "form-check");
                    builder.OpenComponent<P11Checkbox<bool>>(30);
                    builder.AddComponentParameter(31, "Value", item.IsChecked);
                    // The lambda captures this row's item. It stores the new state on the row and
                    // then rebuilds the JSON for all rows, not just this one.
                    builder.AddComponentParameter(32, "ValueChanged", EventCallback.Factory.Create<bool>(this, async (bool isChecked) =>
                    {
                        item.IsChecked = isChecked;
                        await OnCheckedSharingUser();
                    }));
                    builder.AddComponentParameter(33, "Label", _appState.T("Share with other user"));
                    builder.CloseComponent();
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.AddMarkupContent(34, "<td class=\"py-2 ps-3\" style=\"width: 1%; white-space: nowrap;\"></td>");

                    builder.OpenElement(35, "td");
                    builder.AddAttribute(36, "class", "py-2");
                    builder.OpenElement(37, "div");
                    builder.AddAttribute(38, "class", "d-flex align-items-center");
                    builder.OpenElement(39, "div");
                    builder.AddAttribute(40, "class", "d-flex align-items-center");
                    builder.OpenElement(41, "img");
                    // With no thumbnail, the bundled default avatar is shown. Otherwise the base64
                    // text becomes a data URL whose MIME type comes from
                    // Appl.DetectMimeFromBase64.
                    builder.AddAttribute(42, "src", string.IsNullOrEmpty(item.AliasImgJpegThumbnail)
                        ? "_content/pE/img/avatar.jpg"
                        : "data:" + Appl.DetectMimeFromBase64(item.AliasImgJpegThumbnail) + ";base64," + item.AliasImgJpegThumbnail);
                    builder.AddAttribute(43, "alt", _appState.T("Avatar von") + " " + item.Alias);
                    builder.AddAttribute(44, "class", "rounded-circle me-2");
                    builder.AddAttribute(45, "width", "40");
                    builder.AddAttribute(46, "height", "40");
                    builder.CloseElement();
                    builder.OpenElement(48, "strong");
                    builder.AddContent(49, item.Alias);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.CloseElement();
                }
                builder.CloseElement();

                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(50, "div");
                builder.AddAttribute(51, "class", "d-flex flex-wrap gap-2 mt-2");

                builder.OpenComponent<P11Button>(52);
                builder.AddComponentParameter(53, "Text", _appState.T("Save"));
                // Save sends whatever JsonSharingUsers holds at the time of the click.
                builder.AddComponentParameter(54, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, OnSave));
                builder.AddComponentParameter(55, "IconClass", "bi bi-save");
                builder.AddComponentParameter(56, "AriaLabel", _appState.T("Save"));
                builder.AddComponentParameter(57, "Title", _appState.T("Save sharing"));
                builder.CloseComponent();

                builder.OpenComponent<P11Button>(59);
                builder.AddComponentParameter(60, "Text", _appState.T("Cancel"));
                builder.AddComponentParameter(61, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => Task.CompletedTask));
                builder.AddComponentParameter(62, "IconClass", "bi bi-x-lg");
                builder.AddComponentParameter(63, "ButtonVariant", (ButtonVariant?)ButtonVariant.Secondary);
                builder.AddComponentParameter(64, "AriaLabel", _appState.T("Cancel sharing"));
                builder.AddComponentParameter(65, "Title", _appState.T("Cancel sharing"));
                builder.CloseComponent();

                builder.AddMarkupContent(66, "<div class=\"ms-3\"></div>");

                builder.OpenComponent<P11Button>(67);
                builder.AddComponentParameter(68, "Text", _appState.T("Manage"));
                // The null-conditional call makes Manage a no-op when no modal callback cascades
                // down.
                builder.AddComponentParameter(69, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, () => OpenModalCallback?.Invoke()));
                builder.AddComponentParameter(70, "ButtonVariant", (ButtonVariant?)ButtonVariant.Info);
                builder.AddComponentParameter(71, "IconClass", "bi bi-share me-2");
                builder.AddComponentParameter(72, "AriaLabel", _appState.T("Manage sharing"));
                builder.AddComponentParameter(73, "Title", _appState.T("Manage sharing"));
                builder.CloseComponent();

                builder.CloseElement();

                builder.AddMarkupContent(74, "<hr class=\"my-2 border-ink border-2 opacity-50\">");
            }

            // Needs the parameter and both loaded strings. When the lookup fails or returns
            // nothing, the section stays hidden even if ShareExternally is true.
            if (ShareExternally && Title != null && Text != null)
            {
                builder.OpenElement(75, "h5");
                builder.AddAttribute(76, "class", "text-ink mb-2");
                builder.AddContent(77, _appState.T("Share via email, WhatsApp, Viber or other platforms"));
                builder.CloseElement();

                builder.OpenElement(78, "div");
                builder.AddAttribute(79, "class", "d-flex align-items-center flex-wrap");

                builder.OpenElement(80, "div");
                builder.AddAttribute(81, "class", "mb-3 mb-md-0 me-md-4");
                builder.OpenComponent<P11Checkbox<bool>>(82);
                builder.AddComponentParameter(83, "Value", IsTextCopyToClipboard);
                // The switch stores its new value in IsTextCopyToClipboard and acts immediately:
                // on copies the text, off clears the clipboard.
                builder.AddComponentParameter(84, "ValueChanged", EventCallback.Factory.Create<bool>(this, async (bool val) =>
                {
                    IsTextCopyToClipboard = val;
                    await copyTextToClipboard(val);
                }));
                builder.AddComponentParameter(85, "Label", _appState.T("Copy text to clipboard"));
                builder.AddComponentParameter(86, "IsSwitch", true);
                builder.CloseComponent();
                builder.CloseElement();

                builder.OpenComponent<P11Button>(88);
                builder.AddComponentParameter(89, "CssClass", "btn-lg px-4 shadow-sm");
                builder.AddComponentParameter(90, "Text", _appState.T("Share Externally"));
                builder.AddComponentParameter(91, "OnClick", EventCallback.Factory.Create<MouseEventArgs>(this, async () =>
                {
                    // Passes the same title and text that were split in LoadShareExternallyData to
                    // the platform share feature.
                    await _platform.ShareText(Title ?? string.Empty, Text ?? string.Empty);
                }));
                builder.AddComponentParameter(92, "IconClass", "bi bi-share-fill me-2");
                builder.AddComponentParameter(93, "ButtonVariant", (ButtonVariant?)ButtonVariant.Success);
                builder.CloseComponent();

                builder.CloseElement();
            }

            builder.CloseElement();
            builder.CloseElement();
            builder.CloseElement();
        }

        /// <summary>
        /// Everything runs on the first render only. The order matters: the title and text must be
        /// loaded before copyTextToClipboard, or it finds Title null and copies nothing. Any
        /// exception here shows a message box instead of breaking the page.
        /// </summary>
        protected override async Task OnAfterRenderAsync(bool firstRender)
        {
            try
            {
                if (firstRender)
                {
                    // Funktioniert nur wenn auch verbunden mit SharingInfoServer
                    if (_appState.StorageLocation != AppState.STORAGE_LOCATION.LOCAL)
                    {
                        await LoadAuthUsersTodo();
                        await LoadSharingUsers();
                    }

                    // Funktioniert auch ohne Verbindung mit SharingInfoServer
                    await LoadShareExternallyData(UnixTS ?? string.Empty);
                    await copyTextToClipboard(IsTextCopyToClipboard);


                    // Needed because the data arrives after the first render. Without it, the
                    // loaded users and the external-share section would not appear until some
                    // later re-render.
                    StateHasChanged();



                }
            }
            catch (Exception e)
            {
                await _messageBoxService.ShowOkAsync(_appState.T("Error"), $"{_appState.T(Appl.DefaultErrorText)} {ErrorHelper.GetErrorContext(e.Message, nameof(OnAfterRenderAsync))}");
            }

        }

        /// <summary>
        /// Rebuilds list_SharingUsers from a non-local read of the current user's sharing users.
        /// Only entries with SharingStatus 1 become rows. If the read fails or returns no list, a
        /// message box shows the server error, or the case name when there is none.
        /// </summary>
        private async Task LoadSharingUsers()
        {
            try
            {
                // Clearing first keeps a repeated load from duplicating rows.
                if (list_SharingUsers != null) list_SharingUsers.Clear();

                Dictionary<string, string> parameter = new()
                {
                   { "@Case_", "Select>>SharingUsers" },
                   { "@AuthUsers_UnixTS", _appState.UnixTS },
                   { "cmd_nosqlite", "no_local_query" }
                };
                ReadModel<SharingUsersModel> readModels = await _dam.ReadData<SharingUsersModel>(parameter);

                if (readModels != null && readModels.out_list != null && string.IsNullOrEmpty(readModels.out_err))
                {
                    foreach (SharingUsersModel entry in readModels.out_list)
                    {
                        bool isChecked = false;
                        // Null entries and any status other than 1 are skipped. Each row that is
                        // added starts unchecked, so for example five status-1 entries give five
                        // unticked checkboxes.
                        if (entry != null && entry.SharingStatus == 1)
                        {
                            list_SharingUsers.Add(new SharingInfoModel()
                            {
                                IsChecked = isChecked,
                                Alias = entry.Int__Alias,
                                AliasImgJpegThumbnail = entry.Int__AliasImgJpegThumbnail,
                                AuthUsers_UnixTS = _appState.UnixTS,
                                AuthUsers_ShareTo_UnixTS = entry.Int__AuthUsers_UnixTS,

                            });
                        }
                    }
                }
                else
                {
                    // Prefers the server's error text and falls back to the query case name, so
                    // the message always says which call failed.
                    string error = readModels != null && !string.IsNullOrEmpty(readModels.out_err) ? readModels.out_err : "Select>>SharingUsers";
                    await _messageBoxService.ShowOkAsync(_appState.T("Error"), $"{_appState.T(Appl.DefaultErrorText)} {error}");
                }
            }
            catch (Exception e)
            {
                await _messageBoxService.ShowOkAsync(_appState.T("Error"), $"{_appState.T(Appl.DefaultErrorText)} {ErrorHelper.GetErrorContext(e.Message, nameof(LoadSharingUsers))}");
            }
        }

        private async Task LoadAuthUsersTodo() { }

        private async Task OnSave()
        {
            try
            {
                Dictionary<string, string> new_parameter = new()
                {
                   { "@Case_", "Save>>AuthUsersTodo" },
                   { "@Todo_UnixTS", UnixTS },
                   { "@SharingUsersUnixTS", JsonSharingUsers }
                };
                ScalarModel scalarModel = await _dam.Save(new_parameter);

                if (scalarModel != null && string.IsNullOrEmpty(scalarModel.out_err))
                {
                    if (OnClickSave.HasDelegate)
                    {
                        // For example, with three rows all unticked the callback gets true; with
                        // one of them ticked it gets false.
                        await OnClickSave.InvokeAsync(!list_SharingUsers.Any(x => x.IsChecked));
                    }
                }
                else
                {
                    string error = scalarModel != null && !string.IsNullOrEmpty(scalarModel.out_err) ? scalarModel.out_err : "Save>>AuthUsersTodo";
                    await _messageBoxService.ShowOkAsync(_appState.T("Error"), $"{_appState.T(Appl.DefaultErrorText)} {error}");
                }

            }
            catch (Exception e)
            {
                await _messageBoxService.ShowOkAsync(_appState.T("Error"), $"{_appState.T(Appl.DefaultErrorText)} {ErrorHelper.GetErrorContext(e.Message, nameof(OnSave))}");
            }
        }
        /// <summary>
        /// Serialises every row, ticked or not, with IsChecked written as "1" or "0". The recipient
        /// is stored in AuthUsers_UnixTS and the current user in AuthUsers_ShareFrom_UnixTS. Each
        /// entry gets a fresh id from GenerateUniqueId after a 5 ms wait, so n rows take at least
        /// about 5n ms per checkbox change.
        /// </summary>
        private async Task OnCheckedSharingUser()
        {
            try
            {
                var sharingUsers = new List<SharingInfoJsonModel>();
                if (list_SharingUsers != null)
                {
                    foreach (var entry in list_SharingUsers)
                    {
                        await Task.Delay(5);
                        string unixTS = _appState.GenerateUniqueId();

                        sharingUsers.Add(new SharingInfoJsonModel()
                        {
                            IsChecked = entry.IsChecked ? "1" : "0",

                            AuthUsers_UnixTS = entry.AuthUsers_ShareTo_UnixTS,
                            AuthUsers_ShareFrom_UnixTS = _appState.UnixTS,
                            UnixTS = unixTS,
                            DisplayName = entry.Alias ?? string.Empty
                        });
                    }
                }

                int dings = sharingUsers.Count;
                // Uses the source-generated JsonContext metadata for List<SharingInfoJsonModel>
                // rather than reflection-based serialisation.
                JsonSharingUsers = JsonSerializer.Serialize(sharingUsers, JsonContext.Default.ListSharingInfoJsonModel);

            }
            catch (Exception e)
            {
                await _messageBoxService.ShowOkAsync(_appState.T("Error"), $"{_appState.T(Appl.DefaultErrorText)} {ErrorHelper.GetErrorContext(e.Message, nameof(OnCheckedSharingUser))}");
            }

        }

        private async Task LoadShareExternallyData(string unixTS)
        {
            try
            {
                Dictionary<string, string> new_parameter = new()
                {
                   { "@Case_", "SharingInfoByUnixTS>>Todo" },
                   { "@UnixTS", unixTS },
                };

                ScalarModel scalarModel = await _dam.Scalar(new_parameter);

                if (scalarModel != null && string.IsNullOrEmpty(scalarModel.out_err) && !string.IsNullOrEmpty(scalarModel.out_value_str))
                {

                    // IndexOf finds only the first separator, so any later ": " stays inside Text.
                    int index = scalarModel.out_value_str.IndexOf(": ");
                    Title = index >= 0 ? scalarModel.out_value_str.Substring(0, index) : scalarModel.out_value_str;
                    Text = index >= 0 ? scalarModel.out_value_str.Substring(index + 2) : string.Empty;
                }
            }
            catch (Exception e)
            {
                await _messageBoxService.ShowOkAsync(_appState.T("Error"), $"{_appState.T(Appl.DefaultErrorText)} {ErrorHelper.GetErrorContext(e.Message, nameof(LoadShareExternallyData))}");
            }

        }

        /// <summary>
        /// When true, it copies "Title: Text", but only when Title is not blank. For example, Title
        /// "Buy milk" with an empty Text copies "Buy milk: ", while a null Title copies nothing.
        /// When false, it writes an empty string to clear the clipboard.
        /// </summary>
        private async Task copyTextToClipboard(bool isTextCopyToClipboard)
        {
            try
            {
                if (isTextCopyToClipboard)
                {
                    string sText = Title ?? string.Empty;
                    sText = !string.IsNullOrWhiteSpace(sText) ? sText + ": " + Text : "";
                    if (!string.IsNullOrWhiteSpace(sText))
                    {
                        await _platform.CopyTextToClipboard(sText);
                    }
                }
                else
                {
                    await _platform.CopyTextToClipboard(string.Empty);
                }

            }
            catch (Exception e)
            {
                await _messageBoxService.ShowOkAsync(_appState.T("Error"), $"{_appState.T(Appl.DefaultErrorText)} {ErrorHelper.GetErrorContext(e.Message, nameof(copyTextToClipboard))}");
            }
        }



    }
}
