/*
 * Exposes culture-dependent text entries as static, read-only string properties. Each getter
 * passes a key to ResourceManager.GetString, along with the class's resourceCulture value, and
 * returns the result. The key is a literal that repeats the property's own name. None of the
 * getters stores a value, so every read does a fresh lookup and reflects the culture held at that
 * moment. The properties share only ResourceManager and resourceCulture and need no call order
 * among themselves. Members run in case-insensitive alphabetical order, from the ProgressBar
 * entries to the SplitContainer entries.
 */
namespace Pelnoria.WindowsAndWidgets.Properties
{
    internal partial class Resources
    {
        /// <summary>
        /// Reads the entry keyed "ProgressBarMaximumDescr". The key is a plain string literal, not
        /// tied to the property name by the compiler, so a typo in it still builds and only shows
        /// when the lookup runs.
        /// </summary>
        internal static string ProgressBarMaximumDescr
        {
            get
            {
                // resourceCulture is passed on every read rather than captured once. If that value
                // changes between two reads, the second read can return text for a different
                // culture than the first.
                return ResourceManager.GetString("ProgressBarMaximumDescr", resourceCulture);
            }
        }

        /// <summary>
        /// Sits after ProgressBarMaximumDescr because the names first differ at "Ma" versus "Mi",
        /// and 'a' sorts before 'i'. Putting a new accessor in its sorted slot keeps the list
        /// searchable by eye.
        /// </summary>
        internal static string ProgressBarMinimumDescr
        {
            get
            {
                // GetString's result goes back with no null check or default, so whatever the
                // lookup gives for an absent "ProgressBarMinimumDescr" entry reaches the caller
                // unchanged.
                return ResourceManager.GetString("ProgressBarMinimumDescr", resourceCulture);
            }
        }

        /// <summary>
        /// Has no setter, so callers cannot replace this text through the property. What it returns
        /// changes only with the resource entry itself or with resourceCulture.
        /// </summary>
        internal static string ProgressBarPerformStepMarqueeException
        {
            get
            {
                return ResourceManager.GetString("ProgressBarPerformStepMarqueeException", resourceCulture);
            }
        }

        /// <summary>
        /// Only the key literal and the name set this block apart from its neighbours. A new
        /// accessor copied from one of them needs both changed, or it silently reads the copied
        /// key.
        /// </summary>
        internal static string ProgressBarStepDescr
        {
            get
            {
                return ResourceManager.GetString("ProgressBarStepDescr", resourceCulture);
            }
        }

        /// <summary>
        /// Marked internal, so code outside this assembly cannot reach it. Marked static, so it is
        /// read through the class name and needs no instance.
        /// </summary>
        internal static string ProgressBarStyleDescr
        {
            get
            {
                return ResourceManager.GetString("ProgressBarStyleDescr", resourceCulture);
            }
        }

        /// <summary>
        /// No concatenation or formatting happens in the getter. The string comes straight from the
        /// lookup, and any substitution into it is left to the caller.
        /// </summary>
        internal static string ProgressBarValueDescr
        {
            get
            {
                return ResourceManager.GetString("ProgressBarValueDescr", resourceCulture);
            }
        }

        /// <summary>
        /// Follows ProgressBarValueDescr because, after the shared "ProgressBarValue" prefix, 'D'
        /// sorts before 'M'.
        /// </summary>
        internal static string ProgressBarValueMarqueeException
        {
            get
            {
                return ResourceManager.GetString("ProgressBarValueMarqueeException", resourceCulture);
            }
        }

        /// <summary>
        /// Comes after every "ProgressBar" key because "Prog" and "Prop" differ at the fourth
        /// letter, and 'g' sorts before 'p'.
        /// </summary>
        internal static string PropertyCategoryAppearance
        {
            get
            {
                return ResourceManager.GetString("PropertyCategoryAppearance", resourceCulture);
            }
        }

        /// <summary>
        /// A property rather than a constant or a static field, so the text is fetched when read,
        /// not fixed when the class is first used. A culture change made later is still honoured.
        /// </summary>
        internal static string PropertyCategoryBehavior
        {
            get
            {
                return ResourceManager.GetString("PropertyCategoryBehavior", resourceCulture);
            }
        }

        internal static string PropertyCategoryData
        {
            get
            {
                return ResourceManager.GetString("PropertyCategoryData", resourceCulture);
            }
        }

        /// <summary>
        /// The capitals in "DDE" are part of the literal and are passed to GetString exactly as
        /// spelled. The resource entry name should use the same spelling.
        /// </summary>
        internal static string PropertyCategoryDDE
        {
            get
            {
                return ResourceManager.GetString("PropertyCategoryDDE", resourceCulture);
            }
        }

        /// <summary>
        /// Placed after "PropertyCategoryDDE" because ordering ignores case: 'D' sorts before 'F'
        /// whatever the capitals around them.
        /// </summary>
        internal static string PropertyCategoryFont
        {
            get
            {
                return ResourceManager.GetString("PropertyCategoryFont", resourceCulture);
            }
        }

        internal static string PropertyCategoryList
        {
            get
            {
                return ResourceManager.GetString("PropertyCategoryList", resourceCulture);
            }
        }

        internal static string PropertyCategoryMisc
        {
            get
            {
                return ResourceManager.GetString("PropertyCategoryMisc", resourceCulture);
            }
        }

        /// <summary>
        /// Each "PropertyCategory" accessor differs only in its suffix. Changing one suffix
        /// redirects only that property, and leaves the others reading their own entries.
        /// </summary>
        internal static string PropertyCategoryPosition
        {
            get
            {
                return ResourceManager.GetString("PropertyCategoryPosition", resourceCulture);
            }
        }

        internal static string PropertyCategoryScale
        {
            get
            {
                return ResourceManager.GetString("PropertyCategoryScale", resourceCulture);
            }
        }

        internal static string PropertyCategoryText
        {
            get
            {
                // Last of the "PropertyCategory" keys. "Scale" sorts before "Text" because 'S'
                // comes before 'T'.
                return ResourceManager.GetString("PropertyCategoryText", resourceCulture);
            }
        }

        /// <summary>
        /// Starts the "PropertyGrid" run, which follows "PropertyCategory" because 'C' sorts before
        /// 'G' after the shared "Property" prefix.
        /// </summary>
        internal static string PropertyGridBadTabIndex
        {
            get
            {
                return ResourceManager.GetString("PropertyGridBadTabIndex", resourceCulture);
            }
        }

        /// <summary>
        /// Keys in this run end in "Desc", while many elsewhere end in "Descr". The two endings are
        /// different strings, so mixing them up points the lookup at another entry or at none.
        /// </summary>
        internal static string PropertyGridCanShowCommandsDesc
        {
            get
            {
                return ResourceManager.GetString("PropertyGridCanShowCommandsDesc", resourceCulture);
            }
        }

        internal static string PropertyGridCategoryForeColorDesc
        {
            get
            {
                return ResourceManager.GetString("PropertyGridCategoryForeColorDesc", resourceCulture);
            }
        }

        /// <summary>
        /// First of five keys sharing the "PropertyGridCommands" prefix. "ActiveLinkColorDesc"
        /// leads them since 'A' sorts before 'B', 'D', 'F' and 'L'.
        /// </summary>
        internal static string PropertyGridCommandsActiveLinkColorDesc
        {
            get
            {
                return ResourceManager.GetString("PropertyGridCommandsActiveLinkColorDesc", resourceCulture);
            }
        }

        internal static string PropertyGridCommandsBackColorDesc
        {
            get
            {
                return ResourceManager.GetString("PropertyGridCommandsBackColorDesc", resourceCulture);
            }
        }

        /// <summary>
        /// "DisabledLinkColorDesc" comes before "ForeColorDesc" since 'D' sorts before 'F'. The
        /// literal carries the full suffix, so the entry must match it as a whole.
        /// </summary>
        internal static string PropertyGridCommandsDisabledLinkColorDesc
        {
            get
            {
                return ResourceManager.GetString("PropertyGridCommandsDisabledLinkColorDesc", resourceCulture);
            }
        }

        internal static string PropertyGridCommandsForeColorDesc
        {
            get
            {
                return ResourceManager.GetString("PropertyGridCommandsForeColorDesc", resourceCulture);
            }
        }

        /// <summary>
        /// Sorts after "PropertyGridCommandsForeColorDesc" because 'L' follows 'F'. Apart from the
        /// literal, the getter is identical to its siblings.
        /// </summary>
        internal static string PropertyGridCommandsLinkColorDesc
        {
            get
            {
                return ResourceManager.GetString("PropertyGridCommandsLinkColorDesc", resourceCulture);
            }
        }

        /// <summary>
        /// Unlike the four keys before it, this one has no "Desc" ending. The literal matches the
        /// property name as written, so the entry is looked up without that ending too.
        /// </summary>
        internal static string PropertyGridCommandsVisibleIfAvailable
        {
            get
            {
                return ResourceManager.GetString("PropertyGridCommandsVisibleIfAvailable", resourceCulture);
            }
        }

        /// <summary>
        /// "PropertyGridDefaultAccessibleName" sorts after every "PropertyGridCommands" key because
        /// 'D' follows 'C'.
        /// </summary>
        internal static string PropertyGridDefaultAccessibleName
        {
            get
            {
                return ResourceManager.GetString("PropertyGridDefaultAccessibleName", resourceCulture);
            }
        }

        /// <summary>
        /// The key is long and has no separators. It must match the entry name character for
        /// character for GetString to find the entry.
        /// </summary>
        internal static string PropertyGridDropDownButtonAccessibleName
        {
            get
            {
                return ResourceManager.GetString("PropertyGridDropDownButtonAccessibleName", resourceCulture);
            }
        }

        /// <summary>
        /// Two keys share the "PropertyGridException" prefix. "Info" comes before
        /// "WhilePaintingLabel" because 'I' sorts before 'W'.
        /// </summary>
        internal static string PropertyGridExceptionInfo
        {
            get
            {
                return ResourceManager.GetString("PropertyGridExceptionInfo", resourceCulture);
            }
        }

        internal static string PropertyGridExceptionWhilePaintingLabel
        {
            get
            {
                // Each read runs its own lookup, so calling this getter repeatedly, for instance
                // inside a loop, repeats the GetString call every time.
                return ResourceManager.GetString("PropertyGridExceptionWhilePaintingLabel", resourceCulture);
            }
        }

        /// <summary>
        /// The three "PropertyGridHelp" keys differ in their final words: "BackColorDesc",
        /// "ForeColorDesc" and "VisibleDesc", ordered B, F, V.
        /// </summary>
        internal static string PropertyGridHelpBackColorDesc
        {
            get
            {
                return ResourceManager.GetString("PropertyGridHelpBackColorDesc", resourceCulture);
            }
        }

        internal static string PropertyGridHelpForeColorDesc
        {
            get
            {
                return ResourceManager.GetString("PropertyGridHelpForeColorDesc", resourceCulture);
            }
        }

        internal static string PropertyGridHelpVisibleDesc
        {
            get
            {
                return ResourceManager.GetString("PropertyGridHelpVisibleDesc", resourceCulture);
            }
        }

        /// <summary>
        /// "PropertyGridInternalNoProp" and "PropertyGridInvalidGridEntry" share "PropertyGridIn".
        /// They part at "t" versus "v", which puts "Internal" first.
        /// </summary>
        internal static string PropertyGridInternalNoProp
        {
            get
            {
                return ResourceManager.GetString("PropertyGridInternalNoProp", resourceCulture);
            }
        }

        internal static string PropertyGridInvalidGridEntry
        {
            get
            {
                return ResourceManager.GetString("PropertyGridInvalidGridEntry", resourceCulture);
            }
        }

        /// <summary>
        /// "LargeButtonsDesc" sorts before "LineColorDesc" because 'a' comes before 'i' at their
        /// second character.
        /// </summary>
        internal static string PropertyGridLargeButtonsDesc
        {
            get
            {
                return ResourceManager.GetString("PropertyGridLargeButtonsDesc", resourceCulture);
            }
        }

        internal static string PropertyGridLineColorDesc
        {
            get
            {
                return ResourceManager.GetString("PropertyGridLineColorDesc", resourceCulture);
            }
        }

        /// <summary>
        /// Like every getter here, it returns whatever string the entry holds. It does no parsing,
        /// trimming or validation.
        /// </summary>
        internal static string PropertyGridNoBitmap
        {
            get
            {
                return ResourceManager.GetString("PropertyGridNoBitmap", resourceCulture);
            }
        }

        /// <summary>
        /// This key ends in "Descr", while the next key, "PropertyGridPropertySortDesc", ends in
        /// "Desc". They name two separate entries.
        /// </summary>
        internal static string PropertyGridPropertySortChangedDescr
        {
            get
            {
                return ResourceManager.GetString("PropertyGridPropertySortChangedDescr", resourceCulture);
            }
        }

        /// <summary>
        /// "PropertyGridPropertySortDesc" follows "PropertyGridPropertySortChangedDescr" because
        /// 'C' sorts before 'D' after "PropertyGridPropertySort".
        /// </summary>
        internal static string PropertyGridPropertySortDesc
        {
            get
            {
                return ResourceManager.GetString("PropertyGridPropertySortDesc", resourceCulture);
            }
        }

        /// <summary>
        /// The lowercase "c" in "Tabchanged" is part of the key as written. Ordering ignores case,
        /// so "Tabchanged" comes before "TabCollection": 'h' sorts before 'o'.
        /// </summary>
        internal static string PropertyGridPropertyTabchangedDescr
        {
            get
            {
                return ResourceManager.GetString("PropertyGridPropertyTabchangedDescr", resourceCulture);
            }
        }

        /// <summary>
        /// Follows the lowercase-c key above. Compared without regard to case, "tabco" comes after
        /// "tabch".
        /// </summary>
        internal static string PropertyGridPropertyTabCollectionReadOnly
        {
            get
            {
                return ResourceManager.GetString("PropertyGridPropertyTabCollectionReadOnly", resourceCulture);
            }
        }

        /// <summary>
        /// Sorts after the "PropertyGridPropertyTab" keys because 'V' in "Value" follows 'T' in
        /// "Tab".
        /// </summary>
        internal static string PropertyGridPropertyValueChangedDescr
        {
            get
            {
                return ResourceManager.GetString("PropertyGridPropertyValueChangedDescr", resourceCulture);
            }
        }

        /// <summary>
        /// "RemotedObject" comes before "RemoveStaticTabs": the names part at their fifth letter,
        /// 't' against 'v'.
        /// </summary>
        internal static string PropertyGridRemotedObject
        {
            get
            {
                return ResourceManager.GetString("PropertyGridRemotedObject", resourceCulture);
            }
        }

        internal static string PropertyGridRemoveStaticTabs
        {
            get
            {
                return ResourceManager.GetString("PropertyGridRemoveStaticTabs", resourceCulture);
            }
        }

        /// <summary>
        /// "ResetValue" follows both "Remove..." and "Remoted..." because 's' comes after 'm' in
        /// the third letter.
        /// </summary>
        internal static string PropertyGridResetValue
        {
            get
            {
                return ResourceManager.GetString("PropertyGridResetValue", resourceCulture);
            }
        }

        internal static string PropertyGridSelectedGridItemChangedDescr
        {
            get
            {
                return ResourceManager.GetString("PropertyGridSelectedGridItemChangedDescr", resourceCulture);
            }
        }

        /// <summary>
        /// Three "PropertyGridSelected" keys are ordered by their next word:
        /// "GridItemChangedDescr", then "ObjectDesc", then "ObjectsChangedDescr".
        /// </summary>
        internal static string PropertyGridSelectedObjectDesc
        {
            get
            {
                return ResourceManager.GetString("PropertyGridSelectedObjectDesc", resourceCulture);
            }
        }

        internal static string PropertyGridSelectedObjectsChangedDescr
        {
            get
            {
                return ResourceManager.GetString("PropertyGridSelectedObjectsChangedDescr", resourceCulture);
            }
        }

        /// <summary>
        /// "PropertyGridSet" is a prefix of the two keys after it. A name that is a prefix of
        /// another sorts first, so the bare key leads, followed by "SetNull" and then "SetValue".
        /// </summary>
        internal static string PropertyGridSet
        {
            get
            {
                return ResourceManager.GetString("PropertyGridSet", resourceCulture);
            }
        }

        /// <summary>
        /// Distinct from "PropertyGridSet" and "PropertyGridSetValue" even though all three start
        /// the same way. GetString uses the full literal, not a prefix.
        /// </summary>
        internal static string PropertyGridSetNull
        {
            get
            {
                return ResourceManager.GetString("PropertyGridSetNull", resourceCulture);
            }
        }

        internal static string PropertyGridSetValue
        {
            get
            {
                return ResourceManager.GetString("PropertyGridSetValue", resourceCulture);
            }
        }

        /// <summary>
        /// "TabName" and "TabScope" share "PropertyGridTab". 'N' sorts before 'S', which sets their
        /// order, and the following "Title" key comes after both because 'i' follows 'a'.
        /// </summary>
        internal static string PropertyGridTabName
        {
            get
            {
                return ResourceManager.GetString("PropertyGridTabName", resourceCulture);
            }
        }

        internal static string PropertyGridTabScope
        {
            get
            {
                return ResourceManager.GetString("PropertyGridTabScope", resourceCulture);
            }
        }

        internal static string PropertyGridTitle
        {
            get
            {
                return ResourceManager.GetString("PropertyGridTitle", resourceCulture);
            }
        }

        /// <summary>
        /// Two "PropertyGridToolbar" keys follow "PropertyGridTitle", since "To" sorts after "Ti".
        /// </summary>
        internal static string PropertyGridToolbarAccessibleName
        {
            get
            {
                return ResourceManager.GetString("PropertyGridToolbarAccessibleName", resourceCulture);
            }
        }

        internal static string PropertyGridToolbarVisibleDesc
        {
            get
            {
                return ResourceManager.GetString("PropertyGridToolbarVisibleDesc", resourceCulture);
            }
        }

        /// <summary>
        /// First of three "PropertyGridView" keys. "BackColorDesc", "EditorCreatedInvalidObject"
        /// and "ForeColorDesc" run B, E, F.
        /// </summary>
        internal static string PropertyGridViewBackColorDesc
        {
            get
            {
                return ResourceManager.GetString("PropertyGridViewBackColorDesc", resourceCulture);
            }
        }

        internal static string PropertyGridViewEditorCreatedInvalidObject
        {
            get
            {
                return ResourceManager.GetString("PropertyGridViewEditorCreatedInvalidObject", resourceCulture);
            }
        }

        internal static string PropertyGridViewForeColorDesc
        {
            get
            {
                return ResourceManager.GetString("PropertyGridViewForeColorDesc", resourceCulture);
            }
        }

        /// <summary>
        /// Ends the "PropertyGrid" run. "PropertyManager" follows because 'M' sorts after 'G' after
        /// the "Property" prefix.
        /// </summary>
        internal static string PropertyManagerPropDoesNotExist
        {
            get
            {
                return ResourceManager.GetString("PropertyManagerPropDoesNotExist", resourceCulture);
            }
        }

        /// <summary>
        /// The last key starting with "Property". "PropertyValue" follows "PropertyManager" because
        /// 'V' comes after 'M'.
        /// </summary>
        internal static string PropertyValueInvalidEntry
        {
            get
            {
                return ResourceManager.GetString("PropertyValueInvalidEntry", resourceCulture);
            }
        }

        /// <summary>
        /// The "PSD" keys begin here. Compared without regard to case, "ps" follows "pr", so they
        /// land after every "Property" key even though the capital S would sort otherwise by raw
        /// character codes.
        /// </summary>
        internal static string PSDallowMarginsDescr
        {
            get
            {
                return ResourceManager.GetString("PSDallowMarginsDescr", resourceCulture);
            }
        }

        /// <summary>
        /// The lowercase word after "PSD" is part of the key. "allowMargins", "allowOrientation",
        /// "allowPaper" and "allowPrinter" run M, O, Pa, Pr.
        /// </summary>
        internal static string PSDallowOrientationDescr
        {
            get
            {
                return ResourceManager.GetString("PSDallowOrientationDescr", resourceCulture);
            }
        }

        internal static string PSDallowPaperDescr
        {
            get
            {
                return ResourceManager.GetString("PSDallowPaperDescr", resourceCulture);
            }
        }

        internal static string PSDallowPrinterDescr
        {
            get
            {
                return ResourceManager.GetString("PSDallowPrinterDescr", resourceCulture);
            }
        }

        /// <summary>
        /// "PSDcantShowWithoutPage" follows the "PSDallow" keys because 'c' sorts after 'a'.
        /// </summary>
        internal static string PSDcantShowWithoutPage
        {
            get
            {
                return ResourceManager.GetString("PSDcantShowWithoutPage", resourceCulture);
            }
        }

        internal static string PSDenableMetricDescr
        {
            get
            {
                return ResourceManager.GetString("PSDenableMetricDescr", resourceCulture);
            }
        }

        internal static string PSDminMarginsDescr
        {
            get
            {
                return ResourceManager.GetString("PSDminMarginsDescr", resourceCulture);
            }
        }

        /// <summary>
        /// "pageSettings" comes before "printerSettings" since 'a' precedes 'r' at their second
        /// letter.
        /// </summary>
        internal static string PSDpageSettingsDescr
        {
            get
            {
                return ResourceManager.GetString("PSDpageSettingsDescr", resourceCulture);
            }
        }

        internal static string PSDprinterSettingsDescr
        {
            get
            {
                return ResourceManager.GetString("PSDprinterSettingsDescr", resourceCulture);
            }
        }

        internal static string PSDshowHelpDescr
        {
            get
            {
                return ResourceManager.GetString("PSDshowHelpDescr", resourceCulture);
            }
        }

        /// <summary>
        /// The two "PSDshow" keys are ordered "Help" then "Network", H before N.
        /// </summary>
        internal static string PSDshowNetworkDescr
        {
            get
            {
                return ResourceManager.GetString("PSDshowNetworkDescr", resourceCulture);
            }
        }

        /// <summary>
        /// Starts the "RadioButton" keys. They follow every "P" key, and within them "Appearance",
        /// "AutoCheck", "CheckAlign" and "Checked" precede the "On" keys.
        /// </summary>
        internal static string RadioButtonAppearanceDescr
        {
            get
            {
                return ResourceManager.GetString("RadioButtonAppearanceDescr", resourceCulture);
            }
        }

        internal static string RadioButtonAutoCheckDescr
        {
            get
            {
                return ResourceManager.GetString("RadioButtonAutoCheckDescr", resourceCulture);
            }
        }

        internal static string RadioButtonCheckAlignDescr
        {
            get
            {
                return ResourceManager.GetString("RadioButtonCheckAlignDescr", resourceCulture);
            }
        }

        internal static string RadioButtonCheckedDescr
        {
            get
            {
                return ResourceManager.GetString("RadioButtonCheckedDescr", resourceCulture);
            }
        }

        /// <summary>
        /// The four "RadioButtonOn" keys are ordered by the next word: "AppearanceChanged",
        /// "CheckedChanged", "StartPageChanged", "TextAlignChanged".
        /// </summary>
        internal static string RadioButtonOnAppearanceChangedDescr
        {
            get
            {
                return ResourceManager.GetString("RadioButtonOnAppearanceChangedDescr", resourceCulture);
            }
        }

        internal static string RadioButtonOnCheckedChangedDescr
        {
            get
            {
                return ResourceManager.GetString("RadioButtonOnCheckedChangedDescr", resourceCulture);
            }
        }

        internal static string RadioButtonOnStartPageChangedDescr
        {
            get
            {
                return ResourceManager.GetString("RadioButtonOnStartPageChangedDescr", resourceCulture);
            }
        }

        internal static string RadioButtonOnTextAlignChangedDescr
        {
            get
            {
                return ResourceManager.GetString("RadioButtonOnTextAlignChangedDescr", resourceCulture);
            }
        }

        /// <summary>
        /// "ReadonlyControlsCollection" follows the "RadioButton" keys because "Re" sorts after
        /// "Ra".
        /// </summary>
        internal static string ReadonlyControlsCollection
        {
            get
            {
                return ResourceManager.GetString("ReadonlyControlsCollection", resourceCulture);
            }
        }

        /// <summary>
        /// "RegisterCFFailed" comes after "Readonly..." because 'g' follows 'a' at the third
        /// letter. The capitals "CF" are kept in the literal as written.
        /// </summary>
        internal static string RegisterCFFailed
        {
            get
            {
                return ResourceManager.GetString("RegisterCFFailed", resourceCulture);
            }
        }

        internal static string RelatedListManagerChild
        {
            get
            {
                return ResourceManager.GetString("RelatedListManagerChild", resourceCulture);
            }
        }

        /// <summary>
        /// "RestartNotSupported" and "ResXResourceWriterSaved" share "Res". Ordering ignores case,
        /// so 't' sorts before 'x' and "Restart" comes first.
        /// </summary>
        internal static string RestartNotSupported
        {
            get
            {
                return ResourceManager.GetString("RestartNotSupported", resourceCulture);
            }
        }

        internal static string ResXResourceWriterSaved
        {
            get
            {
                return ResourceManager.GetString("ResXResourceWriterSaved", resourceCulture);
            }
        }

        /// <summary>
        /// "RichControlLresult" precedes every "RichTextBox" key because "RichC" sorts before
        /// "RichT".
        /// </summary>
        internal static string RichControlLresult
        {
            get
            {
                return ResourceManager.GetString("RichControlLresult", resourceCulture);
            }
        }

        /// <summary>
        /// Keys with an underscore lead the "RichTextBox" run. Compared in lowercase, '_' is code
        /// 95 and 'a' is code 97, so "RichTextBox_IDCut" sorts before
        /// "RichTextBoxAutoWordSelection".
        /// </summary>
        internal static string RichTextBox_IDCut
        {
            get
            {
                return ResourceManager.GetString("RichTextBox_IDCut", resourceCulture);
            }
        }

        /// <summary>
        /// The six "RichTextBox_ID" keys are ordered Cut, Delete, DragDrop, Paste, Typing, Unknown.
        /// "Delete" precedes "DragDrop" because 'e' sorts before 'r'.
        /// </summary>
        internal static string RichTextBox_IDDelete
        {
            get
            {
                return ResourceManager.GetString("RichTextBox_IDDelete", resourceCulture);
            }
        }

        internal static string RichTextBox_IDDragDrop
        {
            get
            {
                return ResourceManager.GetString("RichTextBox_IDDragDrop", resourceCulture);
            }
        }

        internal static string RichTextBox_IDPaste
        {
            get
            {
                return ResourceManager.GetString("RichTextBox_IDPaste", resourceCulture);
            }
        }

        internal static string RichTextBox_IDTyping
        {
            get
            {
                return ResourceManager.GetString("RichTextBox_IDTyping", resourceCulture);
            }
        }

        /// <summary>
        /// Last of the underscore keys. The underscore belongs to the literal, so the entry name
        /// must contain it too.
        /// </summary>
        internal static string RichTextBox_IDUnknown
        {
            get
            {
                return ResourceManager.GetString("RichTextBox_IDUnknown", resourceCulture);
            }
        }

        /// <summary>
        /// The first "RichTextBox" key without an underscore. From here the keys follow letter
        /// order of the word after "RichTextBox".
        /// </summary>
        internal static string RichTextBoxAutoWordSelection
        {
            get
            {
                return ResourceManager.GetString("RichTextBoxAutoWordSelection", resourceCulture);
            }
        }

        internal static string RichTextBoxBulletIndent
        {
            get
            {
                return ResourceManager.GetString("RichTextBoxBulletIndent", resourceCulture);
            }
        }

        internal static string RichTextBoxCanRedoDescr
        {
            get
            {
                return ResourceManager.GetString("RichTextBoxCanRedoDescr", resourceCulture);
            }
        }

        /// <summary>
        /// "ContentsResized" follows "CanRedoDescr" because 'o' sorts after 'a' at their second
        /// letter.
        /// </summary>
        internal static string RichTextBoxContentsResized
        {
            get
            {
                return ResourceManager.GetString("RichTextBoxContentsResized", resourceCulture);
            }
        }

        /// <summary>
        /// "RichTextBoxDetectURLs" keeps "URLs" in capitals as written. The literal is sent to
        /// GetString unchanged.
        /// </summary>
        internal static string RichTextBoxDetectURLs
        {
            get
            {
                return ResourceManager.GetString("RichTextBoxDetectURLs", resourceCulture);
            }
        }

        internal static string RichTextBoxEnableAutoDragDrop
        {
            get
            {
                return ResourceManager.GetString("RichTextBoxEnableAutoDragDrop", resourceCulture);
            }
        }

        internal static string RichTextBoxHScroll
        {
            get
            {
                return ResourceManager.GetString("RichTextBoxHScroll", resourceCulture);
            }
        }

        /// <summary>
        /// The capitals in "IME" are part of the key, and "IMEChange" sorts after "HScroll" because
        /// 'I' follows 'H'.
        /// </summary>
        internal static string RichTextBoxIMEChange
        {
            get
            {
                return ResourceManager.GetString("RichTextBoxIMEChange", resourceCulture);
            }
        }

        internal static string RichTextBoxLinkClick
        {
            get
            {
                return ResourceManager.GetString("RichTextBoxLinkClick", resourceCulture);
            }
        }

        internal static string RichTextBoxProtected
        {
            get
            {
                return ResourceManager.GetString("RichTextBoxProtected", resourceCulture);
            }
        }

        /// <summary>
        /// "RedoActionNameDescr" comes before "RightMargin" since 'e' sorts before 'i' at their
        /// second letter.
        /// </summary>
        internal static string RichTextBoxRedoActionNameDescr
        {
            get
            {
                return ResourceManager.GetString("RichTextBoxRedoActionNameDescr", resourceCulture);
            }
        }

        internal static string RichTextBoxRightMargin
        {
            get
            {
                return ResourceManager.GetString("RichTextBoxRightMargin", resourceCulture);
            }
        }

        /// <summary>
        /// "RichTextBoxRTF" follows "RichTextBoxRightMargin" because, ignoring case, "rt" sorts
        /// after "ri".
        /// </summary>
        internal static string RichTextBoxRTF
        {
            get
            {
                return ResourceManager.GetString("RichTextBoxRTF", resourceCulture);
            }
        }

        internal static string RichTextBoxScrollBars
        {
            get
            {
                return ResourceManager.GetString("RichTextBoxScrollBars", resourceCulture);
            }
        }

        /// <summary>
        /// Starts the "RichTextBoxSel" keys, ordered by the word after "Sel": Alignment, BackColor,
        /// Bullet, Change, CharOffset, Color, Font and so on.
        /// </summary>
        internal static string RichTextBoxSelAlignment
        {
            get
            {
                return ResourceManager.GetString("RichTextBoxSelAlignment", resourceCulture);
            }
        }

        internal static string RichTextBoxSelBackColor
        {
            get
            {
                return ResourceManager.GetString("RichTextBoxSelBackColor", resourceCulture);
            }
        }

        internal static string RichTextBoxSelBullet
        {
            get
            {
                return ResourceManager.GetString("RichTextBoxSelBullet", resourceCulture);
            }
        }

        internal static string RichTextBoxSelChange
        {
            get
            {
                return ResourceManager.GetString("RichTextBoxSelChange", resourceCulture);
            }
        }

        /// <summary>
        /// "SelCharOffset" sits between "SelChange" and "SelColor". "Chan" and "Char" part at 'n'
        /// versus 'r', and "Ch" sorts before "Co".
        /// </summary>
        internal static string RichTextBoxSelCharOffset
        {
            get
            {
                return ResourceManager.GetString("RichTextBoxSelCharOffset", resourceCulture);
            }
        }

        internal static string RichTextBoxSelColor
        {
            get
            {
                return ResourceManager.GetString("RichTextBoxSelColor", resourceCulture);
            }
        }

        internal static string RichTextBoxSelFont
        {
            get
            {
                return ResourceManager.GetString("RichTextBoxSelFont", resourceCulture);
            }
        }

        /// <summary>
        /// "SelHangingIndent" precedes "SelIndent" because 'H' comes before 'I'.
        /// </summary>
        internal static string RichTextBoxSelHangingIndent
        {
            get
            {
                return ResourceManager.GetString("RichTextBoxSelHangingIndent", resourceCulture);
            }
        }

        internal static string RichTextBoxSelIndent
        {
            get
            {
                return ResourceManager.GetString("RichTextBoxSelIndent", resourceCulture);
            }
        }

        internal static string RichTextBoxSelMargin
        {
            get
            {
                return ResourceManager.GetString("RichTextBoxSelMargin", resourceCulture);
            }
        }

        internal static string RichTextBoxSelProtected
        {
            get
            {
                return ResourceManager.GetString("RichTextBoxSelProtected", resourceCulture);
            }
        }

        /// <summary>
        /// "SelRightIndent" comes before "SelRTF" since "ri" sorts before "rt" when case is
        /// ignored.
        /// </summary>
        internal static string RichTextBoxSelRightIndent
        {
            get
            {
                return ResourceManager.GetString("RichTextBoxSelRightIndent", resourceCulture);
            }
        }

        internal static string RichTextBoxSelRTF
        {
            get
            {
                return ResourceManager.GetString("RichTextBoxSelRTF", resourceCulture);
            }
        }

        /// <summary>
        /// "SelTabs", "SelText" and "SelTypeDescr" share "SelT" and run a, e, y.
        /// </summary>
        internal static string RichTextBoxSelTabs
        {
            get
            {
                return ResourceManager.GetString("RichTextBoxSelTabs", resourceCulture);
            }
        }

        internal static string RichTextBoxSelText
        {
            get
            {
                return ResourceManager.GetString("RichTextBoxSelText", resourceCulture);
            }
        }

        internal static string RichTextBoxSelTypeDescr
        {
            get
            {
                return ResourceManager.GetString("RichTextBoxSelTypeDescr", resourceCulture);
            }
        }

        /// <summary>
        /// "UndoActionNameDescr", "VScroll" and "ZoomFactor" close the "RichTextBox" run in U, V, Z
        /// order.
        /// </summary>
        internal static string RichTextBoxUndoActionNameDescr
        {
            get
            {
                return ResourceManager.GetString("RichTextBoxUndoActionNameDescr", resourceCulture);
            }
        }

        internal static string RichTextBoxVScroll
        {
            get
            {
                return ResourceManager.GetString("RichTextBoxVScroll", resourceCulture);
            }
        }

        internal static string RichTextBoxZoomFactor
        {
            get
            {
                return ResourceManager.GetString("RichTextBoxZoomFactor", resourceCulture);
            }
        }

        /// <summary>
        /// "RichTextFindEndInvalid" follows every "RichTextBox" key because 'F' sorts after 'B'
        /// once "RichText" is shared.
        /// </summary>
        internal static string RichTextFindEndInvalid
        {
            get
            {
                return ResourceManager.GetString("RichTextFindEndInvalid", resourceCulture);
            }
        }

        /// <summary>
        /// The shortest key here. "RTL" follows all "Rich" keys because, ignoring case, 't' comes
        /// after 'i' at the second letter.
        /// </summary>
        internal static string RTL
        {
            get
            {
                return ResourceManager.GetString("RTL", resourceCulture);
            }
        }

        /// <summary>
        /// Returns the entry text as it is. The getter fills no values into it, so any formatting
        /// with arguments happens at the caller.
        /// </summary>
        internal static string SafeTopLevelCaptionFormat
        {
            get
            {
                return ResourceManager.GetString("SafeTopLevelCaptionFormat", resourceCulture);
            }
        }

        /// <summary>
        /// The two "SaveFileDialog" keys end in "CreatePrompt" and "OverWritePrompt". The capital W
        /// in "OverWrite" is part of the literal.
        /// </summary>
        internal static string SaveFileDialogCreatePrompt
        {
            get
            {
                return ResourceManager.GetString("SaveFileDialogCreatePrompt", resourceCulture);
            }
        }

        internal static string SaveFileDialogOverWritePrompt
        {
            get
            {
                return ResourceManager.GetString("SaveFileDialogOverWritePrompt", resourceCulture);
            }
        }

        /// <summary>
        /// "SaveTextError" follows the "SaveFileDialog" keys because 'T' sorts after 'F'.
        /// </summary>
        internal static string SaveTextError
        {
            get
            {
                return ResourceManager.GetString("SaveTextError", resourceCulture);
            }
        }

        /// <summary>
        /// "ScrollableControl" keys come before "ScrollBar" keys. "Scrolla" and "ScrollB" compare
        /// 'a' with 'b' once case is ignored.
        /// </summary>
        internal static string ScrollableControlHorizontalScrollDescr
        {
            get
            {
                return ResourceManager.GetString("ScrollableControlHorizontalScrollDescr", resourceCulture);
            }
        }

        /// <summary>
        /// A long key, but handled the same way as the short ones. The full literal must match the
        /// entry name exactly for the lookup to succeed.
        /// </summary>
        internal static string ScrollableControlRaiseMouseEnterLeaveEventsForScrollBarsDescr
        {
            get
            {
                return ResourceManager.GetString("ScrollableControlRaiseMouseEnterLeaveEventsForScrollBarsDescr", resourceCulture);
            }
        }

        internal static string ScrollableControlVerticalScrollDescr
        {
            get
            {
                return ResourceManager.GetString("ScrollableControlVerticalScrollDescr", resourceCulture);
            }
        }

        /// <summary>
        /// The seven "ScrollBar" keys are ordered Enable, LargeChange, Maximum, Minimum, OnScroll,
        /// SmallChange, Value, Visible. "Maximum" precedes "Minimum" since 'a' comes before 'i'.
        /// </summary>
        internal static string ScrollBarEnableDescr
        {
            get
            {
                return ResourceManager.GetString("ScrollBarEnableDescr", resourceCulture);
            }
        }

        internal static string ScrollBarLargeChangeDescr
        {
            get
            {
                return ResourceManager.GetString("ScrollBarLargeChangeDescr", resourceCulture);
            }
        }

        internal static string ScrollBarMaximumDescr
        {
            get
            {
                return ResourceManager.GetString("ScrollBarMaximumDescr", resourceCulture);
            }
        }

        internal static string ScrollBarMinimumDescr
        {
            get
            {
                return ResourceManager.GetString("ScrollBarMinimumDescr", resourceCulture);
            }
        }

        internal static string ScrollBarOnScrollDescr
        {
            get
            {
                return ResourceManager.GetString("ScrollBarOnScrollDescr", resourceCulture);
            }
        }

        internal static string ScrollBarSmallChangeDescr
        {
            get
            {
                return ResourceManager.GetString("ScrollBarSmallChangeDescr", resourceCulture);
            }
        }

        internal static string ScrollBarValueDescr
        {
            get
            {
                return ResourceManager.GetString("ScrollBarValueDescr", resourceCulture);
            }
        }

        /// <summary>
        /// "ScrollBarVisibleDescr" follows "ScrollBarValueDescr" because 'i' sorts after 'a' at the
        /// second letter.
        /// </summary>
        internal static string ScrollBarVisibleDescr
        {
            get
            {
                return ResourceManager.GetString("ScrollBarVisibleDescr", resourceCulture);
            }
        }

        /// <summary>
        /// Starts the "Security" keys, which follow "ScrollBar" because 'e' sorts after 'c' at the
        /// second letter.
        /// </summary>
        internal static string SecurityAboutDialog
        {
            get
            {
                return ResourceManager.GetString("SecurityAboutDialog", resourceCulture);
            }
        }

        internal static string SecurityApplication
        {
            get
            {
                return ResourceManager.GetString("SecurityApplication", resourceCulture);
            }
        }

        internal static string SecurityAsmNameColumn
        {
            get
            {
                return ResourceManager.GetString("SecurityAsmNameColumn", resourceCulture);
            }
        }

        internal static string SecurityAssembliesTab
        {
            get
            {
                return ResourceManager.GetString("SecurityAssembliesTab", resourceCulture);
            }
        }

        /// <summary>
        /// "BugReportLabel" precedes "BugReportTab" because 'L' sorts before 'T'. The two names
        /// share every character up to that point.
        /// </summary>
        internal static string SecurityBugReportLabel
        {
            get
            {
                return ResourceManager.GetString("SecurityBugReportLabel", resourceCulture);
            }
        }

        internal static string SecurityBugReportTab
        {
            get
            {
                return ResourceManager.GetString("SecurityBugReportTab", resourceCulture);
            }
        }

        internal static string SecurityClose
        {
            get
            {
                return ResourceManager.GetString("SecurityClose", resourceCulture);
            }
        }

        internal static string SecurityCodeBaseColumn
        {
            get
            {
                return ResourceManager.GetString("SecurityCodeBaseColumn", resourceCulture);
            }
        }

        internal static string SecurityFileVersionColumn
        {
            get
            {
                return ResourceManager.GetString("SecurityFileVersionColumn", resourceCulture);
            }
        }

        /// <summary>
        /// "SecurityIncludeAppInfo" and "SecurityIncludeSysInfo" differ only in "App" versus "Sys".
        /// Swapping the two literals would swap the texts without any build error.
        /// </summary>
        internal static string SecurityIncludeAppInfo
        {
            get
            {
                return ResourceManager.GetString("SecurityIncludeAppInfo", resourceCulture);
            }
        }

        internal static string SecurityIncludeSysInfo
        {
            get
            {
                return ResourceManager.GetString("SecurityIncludeSysInfo", resourceCulture);
            }
        }

        internal static string SecurityInfoTab
        {
            get
            {
                return ResourceManager.GetString("SecurityInfoTab", resourceCulture);
            }
        }

        /// <summary>
        /// "RestrictedText" precedes the four "RestrictedWindowText" keys because 'T' sorts before
        /// 'W'.
        /// </summary>
        internal static string SecurityRestrictedText
        {
            get
            {
                return ResourceManager.GetString("SecurityRestrictedText", resourceCulture);
            }
        }

        /// <summary>
        /// The four "SecurityRestrictedWindowText" keys end in MixedZone, MultipleSites,
        /// UnknownSite and UnknownZone. "Mi" sorts before "Mu", and "Site" before "Zone".
        /// </summary>
        internal static string SecurityRestrictedWindowTextMixedZone
        {
            get
            {
                return ResourceManager.GetString("SecurityRestrictedWindowTextMixedZone", resourceCulture);
            }
        }

        internal static string SecurityRestrictedWindowTextMultipleSites
        {
            get
            {
                return ResourceManager.GetString("SecurityRestrictedWindowTextMultipleSites", resourceCulture);
            }
        }

        internal static string SecurityRestrictedWindowTextUnknownSite
        {
            get
            {
                return ResourceManager.GetString("SecurityRestrictedWindowTextUnknownSite", resourceCulture);
            }
        }

        internal static string SecurityRestrictedWindowTextUnknownZone
        {
            get
            {
                return ResourceManager.GetString("SecurityRestrictedWindowTextUnknownZone", resourceCulture);
            }
        }

        /// <summary>
        /// "SaveBug" comes before "SaveFilter" since 'B' sorts before 'F'.
        /// </summary>
        internal static string SecuritySaveBug
        {
            get
            {
                return ResourceManager.GetString("SecuritySaveBug", resourceCulture);
            }
        }

        internal static string SecuritySaveFilter
        {
            get
            {
                return ResourceManager.GetString("SecuritySaveFilter", resourceCulture);
            }
        }

        internal static string SecuritySubmitBug
        {
            get
            {
                return ResourceManager.GetString("SecuritySubmitBug", resourceCulture);
            }
        }

        /// <summary>
        /// "SecuritySubmitBugUrl" follows "SecuritySubmitBug", which is its prefix. The two
        /// literals name different entries even though one contains the other.
        /// </summary>
        internal static string SecuritySubmitBugUrl
        {
            get
            {
                return ResourceManager.GetString("SecuritySubmitBugUrl", resourceCulture);
            }
        }

        /// <summary>
        /// "SwitchDescrColumn", "SwitchesTab", "SwitchLabel" and "SwitchNameColumn" run D, e, L, N
        /// once case is ignored. The lowercase "es" in "SwitchesTab" therefore lands between "D"
        /// and "L".
        /// </summary>
        internal static string SecuritySwitchDescrColumn
        {
            get
            {
                return ResourceManager.GetString("SecuritySwitchDescrColumn", resourceCulture);
            }
        }

        internal static string SecuritySwitchesTab
        {
            get
            {
                return ResourceManager.GetString("SecuritySwitchesTab", resourceCulture);
            }
        }

        internal static string SecuritySwitchLabel
        {
            get
            {
                return ResourceManager.GetString("SecuritySwitchLabel", resourceCulture);
            }
        }

        internal static string SecuritySwitchNameColumn
        {
            get
            {
                return ResourceManager.GetString("SecuritySwitchNameColumn", resourceCulture);
            }
        }

        /// <summary>
        /// The four "SecurityToolTip" keys are ordered Caption, MainText, SourceInformation,
        /// TextFormat.
        /// </summary>
        internal static string SecurityToolTipCaption
        {
            get
            {
                return ResourceManager.GetString("SecurityToolTipCaption", resourceCulture);
            }
        }

        internal static string SecurityToolTipMainText
        {
            get
            {
                return ResourceManager.GetString("SecurityToolTipMainText", resourceCulture);
            }
        }

        internal static string SecurityToolTipSourceInformation
        {
            get
            {
                return ResourceManager.GetString("SecurityToolTipSourceInformation", resourceCulture);
            }
        }

        internal static string SecurityToolTipTextFormat
        {
            get
            {
                return ResourceManager.GetString("SecurityToolTipTextFormat", resourceCulture);
            }
        }

        /// <summary>
        /// "SecurityUnrestrictedText" and "SecurityVersionColumn" end the Security run in U, V
        /// order.
        /// </summary>
        internal static string SecurityUnrestrictedText
        {
            get
            {
                return ResourceManager.GetString("SecurityUnrestrictedText", resourceCulture);
            }
        }

        internal static string SecurityVersionColumn
        {
            get
            {
                return ResourceManager.GetString("SecurityVersionColumn", resourceCulture);
            }
        }

        /// <summary>
        /// This key starts with a lowercase letter, and the literal keeps that casing. It sorts
        /// after "Security..." because "sel" follows "sec" when case is ignored.
        /// </summary>
        internal static string selectedIndexChangedEventDescr
        {
            get
            {
                return ResourceManager.GetString("selectedIndexChangedEventDescr", resourceCulture);
            }
        }

        internal static string selectedIndexDescr
        {
            get
            {
                return ResourceManager.GetString("selectedIndexDescr", resourceCulture);
            }
        }

        /// <summary>
        /// "SelectedNotEqualActual" starts with a capital, yet it sits among lowercase
        /// "selected..." keys. Ordering ignores case: "selectedn" follows "selectedi".
        /// </summary>
        internal static string SelectedNotEqualActual
        {
            get
            {
                return ResourceManager.GetString("SelectedNotEqualActual", resourceCulture);
            }
        }

        /// <summary>
        /// Another lowercase-initial key. "selectionChange" sorts after "selectedNot" because 'i'
        /// comes after 'e' at the seventh letter.
        /// </summary>
        internal static string selectionChangeCommittedEventDescr
        {
            get
            {
                return ResourceManager.GetString("selectionChangeCommittedEventDescr", resourceCulture);
            }
        }

        /// <summary>
        /// "SelTabCountRange" follows "selectionChangeCommittedEventDescr" because 't' sorts after
        /// 'e' at the fourth letter when case is ignored.
        /// </summary>
        internal static string SelTabCountRange
        {
            get
            {
                return ResourceManager.GetString("SelTabCountRange", resourceCulture);
            }
        }

        /// <summary>
        /// The five "SendKeys" keys run GroupDelimError, HookFailed, KeywordDelimError,
        /// NestingError, NoMessageLoop. "Ne" sorts before "No".
        /// </summary>
        internal static string SendKeysGroupDelimError
        {
            get
            {
                return ResourceManager.GetString("SendKeysGroupDelimError", resourceCulture);
            }
        }

        internal static string SendKeysHookFailed
        {
            get
            {
                return ResourceManager.GetString("SendKeysHookFailed", resourceCulture);
            }
        }

        internal static string SendKeysKeywordDelimError
        {
            get
            {
                return ResourceManager.GetString("SendKeysKeywordDelimError", resourceCulture);
            }
        }

        internal static string SendKeysNestingError
        {
            get
            {
                return ResourceManager.GetString("SendKeysNestingError", resourceCulture);
            }
        }

        internal static string SendKeysNoMessageLoop
        {
            get
            {
                return ResourceManager.GetString("SendKeysNoMessageLoop", resourceCulture);
            }
        }

        /// <summary>
        /// Despite the name, this is a string property. It returns the text of the
        /// "SerializationException" entry and throws nothing itself.
        /// </summary>
        internal static string SerializationException
        {
            get
            {
                return ResourceManager.GetString("SerializationException", resourceCulture);
            }
        }

        /// <summary>
        /// The four "ShowDialogOn" keys are ordered Disabled, Modal, NonTopLevel, Visible.
        /// </summary>
        internal static string ShowDialogOnDisabled
        {
            get
            {
                return ResourceManager.GetString("ShowDialogOnDisabled", resourceCulture);
            }
        }

        internal static string ShowDialogOnModal
        {
            get
            {
                return ResourceManager.GetString("ShowDialogOnModal", resourceCulture);
            }
        }

        internal static string ShowDialogOnNonTopLevel
        {
            get
            {
                return ResourceManager.GetString("ShowDialogOnNonTopLevel", resourceCulture);
            }
        }

        internal static string ShowDialogOnVisible
        {
            get
            {
                return ResourceManager.GetString("ShowDialogOnVisible", resourceCulture);
            }
        }

        internal static string SortRequiresIBindingList
        {
            get
            {
                return ResourceManager.GetString("SortRequiresIBindingList", resourceCulture);
            }
        }

        /// <summary>
        /// Starts the "SplitContainer" keys: FixedPanel, IsSplitterFixed, Orientation, then the
        /// Panel keys.
        /// </summary>
        internal static string SplitContainerFixedPanelDescr
        {
            get
            {
                return ResourceManager.GetString("SplitContainerFixedPanelDescr", resourceCulture);
            }
        }

        internal static string SplitContainerIsSplitterFixedDescr
        {
            get
            {
                return ResourceManager.GetString("SplitContainerIsSplitterFixedDescr", resourceCulture);
            }
        }

        internal static string SplitContainerOrientationDescr
        {
            get
            {
                return ResourceManager.GetString("SplitContainerOrientationDescr", resourceCulture);
            }
        }

        /// <summary>
        /// Within the Panel keys, digits sort before letters. All "Panel1" keys precede all
        /// "Panel2" keys, and both come before "PanelHeight".
        /// </summary>
        internal static string SplitContainerPanel1CollapsedDescr
        {
            get
            {
                return ResourceManager.GetString("SplitContainerPanel1CollapsedDescr", resourceCulture);
            }
        }

        internal static string SplitContainerPanel1Descr
        {
            get
            {
                return ResourceManager.GetString("SplitContainerPanel1Descr", resourceCulture);
            }
        }

        internal static string SplitContainerPanel1MinSizeDescr
        {
            get
            {
                return ResourceManager.GetString("SplitContainerPanel1MinSizeDescr", resourceCulture);
            }
        }

        /// <summary>
        /// "Panel2CollapsedDescr", "Panel2Descr" and "Panel2MinSizeDescr" follow the same C, D, M
        /// order as their "Panel1" counterparts.
        /// </summary>
        internal static string SplitContainerPanel2CollapsedDescr
        {
            get
            {
                return ResourceManager.GetString("SplitContainerPanel2CollapsedDescr", resourceCulture);
            }
        }

        internal static string SplitContainerPanel2Descr
        {
            get
            {
                return ResourceManager.GetString("SplitContainerPanel2Descr", resourceCulture);
            }
        }

        internal static string SplitContainerPanel2MinSizeDescr
        {
            get
            {
                return ResourceManager.GetString("SplitContainerPanel2MinSizeDescr", resourceCulture);
            }
        }

        /// <summary>
        /// The last accessor. "SplitContainerPanelHeight" follows the "Panel2" keys because '2'
        /// sorts before 'H' after the shared "SplitContainerPanel" prefix.
        /// </summary>
        internal static string SplitContainerPanelHeight
        {
            get
            {
                return ResourceManager.GetString("SplitContainerPanelHeight", resourceCulture);
            }
        }
    }
}
