namespace Pelnoria.WindowsAndWidgets.Properties {
    internal partial class Resources {

        internal static string NonTopLevelCantHaveOwner {
            get {
                return ResourceManager.GetString("NonTopLevelCantHaveOwner", resourceCulture);
            }
        }
        
        internal static string NotAvailable {
            get {
                return ResourceManager.GetString("NotAvailable", resourceCulture);
            }
        }
        
        internal static string NotifyIconBalloonTipIconDescr {
            get {
                return ResourceManager.GetString("NotifyIconBalloonTipIconDescr", resourceCulture);
            }
        }
        
        internal static string NotifyIconBalloonTipTextDescr {
            get {
                return ResourceManager.GetString("NotifyIconBalloonTipTextDescr", resourceCulture);
            }
        }
        
        internal static string NotifyIconBalloonTipTitleDescr {
            get {
                return ResourceManager.GetString("NotifyIconBalloonTipTitleDescr", resourceCulture);
            }
        }
        
        internal static string NotifyIconEmptyOrNullTipText {
            get {
                return ResourceManager.GetString("NotifyIconEmptyOrNullTipText", resourceCulture);
            }
        }
        
        internal static string NotifyIconIconDescr {
            get {
                return ResourceManager.GetString("NotifyIconIconDescr", resourceCulture);
            }
        }
        
        internal static string NotifyIconMenuDescr {
            get {
                return ResourceManager.GetString("NotifyIconMenuDescr", resourceCulture);
            }
        }
        
        internal static string NotifyIconMouseClickDescr {
            get {
                return ResourceManager.GetString("NotifyIconMouseClickDescr", resourceCulture);
            }
        }
        
        internal static string NotifyIconMouseDoubleClickDescr {
            get {
                return ResourceManager.GetString("NotifyIconMouseDoubleClickDescr", resourceCulture);
            }
        }
        
        internal static string NotifyIconOnBalloonTipClickedDescr {
            get {
                return ResourceManager.GetString("NotifyIconOnBalloonTipClickedDescr", resourceCulture);
            }
        }
        
        internal static string NotifyIconOnBalloonTipClosedDescr {
            get {
                return ResourceManager.GetString("NotifyIconOnBalloonTipClosedDescr", resourceCulture);
            }
        }
        
        internal static string NotifyIconOnBalloonTipShownDescr {
            get {
                return ResourceManager.GetString("NotifyIconOnBalloonTipShownDescr", resourceCulture);
            }
        }
        
        internal static string NotifyIconTextDescr {
            get {
                return ResourceManager.GetString("NotifyIconTextDescr", resourceCulture);
            }
        }
        
        internal static string NotifyIconVisDescr {
            get {
                return ResourceManager.GetString("NotifyIconVisDescr", resourceCulture);
            }
        }
        
        internal static string NotSerializableType {
            get {
                return ResourceManager.GetString("NotSerializableType", resourceCulture);
            }
        }
        
        internal static string NotSupported {
            get {
                return ResourceManager.GetString("NotSupported", resourceCulture);
            }
        }
        
        internal static string NumericUpDownAccelerationCollectionAtLeastOneEntryIsNull {
            get {
                return ResourceManager.GetString("NumericUpDownAccelerationCollectionAtLeastOneEntryIsNull", resourceCulture);
            }
        }
        
        internal static string NumericUpDownAccelerationCompareException {
            get {
                return ResourceManager.GetString("NumericUpDownAccelerationCompareException", resourceCulture);
            }
        }
        
        internal static string NumericUpDownDecimalPlacesDescr {
            get {
                return ResourceManager.GetString("NumericUpDownDecimalPlacesDescr", resourceCulture);
            }
        }
        
        internal static string NumericUpDownHexadecimalDescr {
            get {
                return ResourceManager.GetString("NumericUpDownHexadecimalDescr", resourceCulture);
            }
        }
        
        internal static string NumericUpDownIncrementDescr {
            get {
                return ResourceManager.GetString("NumericUpDownIncrementDescr", resourceCulture);
            }
        }
        
        internal static string NumericUpDownLessThanZeroError {
            get {
                return ResourceManager.GetString("NumericUpDownLessThanZeroError", resourceCulture);
            }
        }
        
        internal static string NumericUpDownMaximumDescr {
            get {
                return ResourceManager.GetString("NumericUpDownMaximumDescr", resourceCulture);
            }
        }
        
        internal static string NumericUpDownMinimumDescr {
            get {
                return ResourceManager.GetString("NumericUpDownMinimumDescr", resourceCulture);
            }
        }
        
        internal static string NumericUpDownOnValueChangedDescr {
            get {
                return ResourceManager.GetString("NumericUpDownOnValueChangedDescr", resourceCulture);
            }
        }
        
        internal static string NumericUpDownThousandsSeparatorDescr {
            get {
                return ResourceManager.GetString("NumericUpDownThousandsSeparatorDescr", resourceCulture);
            }
        }
        
        internal static string NumericUpDownValueDescr {
            get {
                return ResourceManager.GetString("NumericUpDownValueDescr", resourceCulture);
            }
        }
        
        internal static string ObjectDisposed {
            get {
                return ResourceManager.GetString("ObjectDisposed", resourceCulture);
            }
        }
        
        internal static string ObjectHasParent {
            get {
                return ResourceManager.GetString("ObjectHasParent", resourceCulture);
            }
        }
        
        internal static string OFDcheckFileExistsDescr {
            get {
                return ResourceManager.GetString("OFDcheckFileExistsDescr", resourceCulture);
            }
        }
        
        internal static string OFDmultiSelectDescr {
            get {
                return ResourceManager.GetString("OFDmultiSelectDescr", resourceCulture);
            }
        }
        
        internal static string OFDreadOnlyCheckedDescr {
            get {
                return ResourceManager.GetString("OFDreadOnlyCheckedDescr", resourceCulture);
            }
        }
        
        internal static string OFDshowReadOnlyDescr {
            get {
                return ResourceManager.GetString("OFDshowReadOnlyDescr", resourceCulture);
            }
        }
        
        internal static string OKCaption {
            get {
                return ResourceManager.GetString("OKCaption", resourceCulture);
            }
        }
        
        internal static string OnlyOneControl {
            get {
                return ResourceManager.GetString("OnlyOneControl", resourceCulture);
            }
        }
        
        internal static string OperationRequiresIBindingList {
            get {
                return ResourceManager.GetString("OperationRequiresIBindingList", resourceCulture);
            }
        }
        
        internal static string OperationRequiresIBindingListView {
            get {
                return ResourceManager.GetString("OperationRequiresIBindingListView", resourceCulture);
            }
        }
        
        internal static string OutOfMemory {
            get {
                return ResourceManager.GetString("OutOfMemory", resourceCulture);
            }
        }
        
        internal static string OwnsSelfOrOwner {
            get {
                return ResourceManager.GetString("OwnsSelfOrOwner", resourceCulture);
            }
        }
        
        internal static string PaddingAllDescr {
            get {
                return ResourceManager.GetString("PaddingAllDescr", resourceCulture);
            }
        }
        
        internal static string PaddingBottomDescr {
            get {
                return ResourceManager.GetString("PaddingBottomDescr", resourceCulture);
            }
        }
        
        internal static string PaddingLeftDescr {
            get {
                return ResourceManager.GetString("PaddingLeftDescr", resourceCulture);
            }
        }
        
        internal static string PaddingRightDescr {
            get {
                return ResourceManager.GetString("PaddingRightDescr", resourceCulture);
            }
        }
        
        internal static string PaddingTopDescr {
            get {
                return ResourceManager.GetString("PaddingTopDescr", resourceCulture);
            }
        }
        
        internal static string PanelBorderStyleDescr {
            get {
                return ResourceManager.GetString("PanelBorderStyleDescr", resourceCulture);
            }
        }
        
        internal static string PBRSDocCommentPaneTitle {
            get {
                return ResourceManager.GetString("PBRSDocCommentPaneTitle", resourceCulture);
            }
        }
        
        internal static string PBRSErrorInvalidPropertyValue {
            get {
                return ResourceManager.GetString("PBRSErrorInvalidPropertyValue", resourceCulture);
            }
        }
        
        internal static string PBRSErrorTitle {
            get {
                return ResourceManager.GetString("PBRSErrorTitle", resourceCulture);
            }
        }
        
        internal static string PBRSFormatExceptionMessage {
            get {
                return ResourceManager.GetString("PBRSFormatExceptionMessage", resourceCulture);
            }
        }
        
        internal static string PBRSToolTipAlphabetic {
            get {
                return ResourceManager.GetString("PBRSToolTipAlphabetic", resourceCulture);
            }
        }
        
        internal static string PBRSToolTipCategorized {
            get {
                return ResourceManager.GetString("PBRSToolTipCategorized", resourceCulture);
            }
        }
        
        internal static string PBRSToolTipEvents {
            get {
                return ResourceManager.GetString("PBRSToolTipEvents", resourceCulture);
            }
        }
        
        internal static string PBRSToolTipProperties {
            get {
                return ResourceManager.GetString("PBRSToolTipProperties", resourceCulture);
            }
        }
        
        internal static string PBRSToolTipPropertyPages {
            get {
                return ResourceManager.GetString("PBRSToolTipPropertyPages", resourceCulture);
            }
        }
        
        internal static string PDallowCurrentPageDescr {
            get {
                return ResourceManager.GetString("PDallowCurrentPageDescr", resourceCulture);
            }
        }
        
        internal static string PDallowPagesDescr {
            get {
                return ResourceManager.GetString("PDallowPagesDescr", resourceCulture);
            }
        }
        
        internal static string PDallowPrintToFileDescr {
            get {
                return ResourceManager.GetString("PDallowPrintToFileDescr", resourceCulture);
            }
        }
        
        internal static string PDallowSelectionDescr {
            get {
                return ResourceManager.GetString("PDallowSelectionDescr", resourceCulture);
            }
        }
        
        internal static string PDcantShowWithoutPrinter {
            get {
                return ResourceManager.GetString("PDcantShowWithoutPrinter", resourceCulture);
            }
        }
        
        internal static string PDdocumentDescr {
            get {
                return ResourceManager.GetString("PDdocumentDescr", resourceCulture);
            }
        }
        
        internal static string PDpageOutOfRange {
            get {
                return ResourceManager.GetString("PDpageOutOfRange", resourceCulture);
            }
        }
        
        internal static string PDprinterSettingsDescr {
            get {
                return ResourceManager.GetString("PDprinterSettingsDescr", resourceCulture);
            }
        }
        
        internal static string PDprintToFileDescr {
            get {
                return ResourceManager.GetString("PDprintToFileDescr", resourceCulture);
            }
        }
        
        internal static string PDshowHelpDescr {
            get {
                return ResourceManager.GetString("PDshowHelpDescr", resourceCulture);
            }
        }
        
        internal static string PDshowNetworkDescr {
            get {
                return ResourceManager.GetString("PDshowNetworkDescr", resourceCulture);
            }
        }
        
        internal static string PDuseEXDialog {
            get {
                return ResourceManager.GetString("PDuseEXDialog", resourceCulture);
            }
        }
        
        internal static string PictureBoxBorderStyleDescr {
            get {
                return ResourceManager.GetString("PictureBoxBorderStyleDescr", resourceCulture);
            }
        }
        
        internal static string PictureBoxCancelAsyncDescr {
            get {
                return ResourceManager.GetString("PictureBoxCancelAsyncDescr", resourceCulture);
            }
        }
        
        internal static string PictureBoxErrorImageDescr {
            get {
                return ResourceManager.GetString("PictureBoxErrorImageDescr", resourceCulture);
            }
        }
        
        internal static string PictureBoxImageDescr {
            get {
                return ResourceManager.GetString("PictureBoxImageDescr", resourceCulture);
            }
        }
        
        internal static string PictureBoxImageLocationDescr {
            get {
                return ResourceManager.GetString("PictureBoxImageLocationDescr", resourceCulture);
            }
        }
        
        internal static string PictureBoxInitialImageDescr {
            get {
                return ResourceManager.GetString("PictureBoxInitialImageDescr", resourceCulture);
            }
        }
        
        internal static string PictureBoxLoad0Descr {
            get {
                return ResourceManager.GetString("PictureBoxLoad0Descr", resourceCulture);
            }
        }
        
        internal static string PictureBoxLoad1Descr {
            get {
                return ResourceManager.GetString("PictureBoxLoad1Descr", resourceCulture);
            }
        }
        
        internal static string PictureBoxLoadAsync0Descr {
            get {
                return ResourceManager.GetString("PictureBoxLoadAsync0Descr", resourceCulture);
            }
        }
        
        internal static string PictureBoxLoadAsync1Descr {
            get {
                return ResourceManager.GetString("PictureBoxLoadAsync1Descr", resourceCulture);
            }
        }
        
        internal static string PictureBoxLoadCompletedDescr {
            get {
                return ResourceManager.GetString("PictureBoxLoadCompletedDescr", resourceCulture);
            }
        }
        
        internal static string PictureBoxLoadProgressChangedDescr {
            get {
                return ResourceManager.GetString("PictureBoxLoadProgressChangedDescr", resourceCulture);
            }
        }
        
        internal static string PictureBoxLoadProgressDescr {
            get {
                return ResourceManager.GetString("PictureBoxLoadProgressDescr", resourceCulture);
            }
        }
        
        internal static string PictureBoxNoImageLocation {
            get {
                return ResourceManager.GetString("PictureBoxNoImageLocation", resourceCulture);
            }
        }
        
        internal static string PictureBoxOnSizeModeChangedDescr {
            get {
                return ResourceManager.GetString("PictureBoxOnSizeModeChangedDescr", resourceCulture);
            }
        }
        
        internal static string PictureBoxSizeModeDescr {
            get {
                return ResourceManager.GetString("PictureBoxSizeModeDescr", resourceCulture);
            }
        }
        
        internal static string PictureBoxWaitOnLoadDescr {
            get {
                return ResourceManager.GetString("PictureBoxWaitOnLoadDescr", resourceCulture);
            }
        }
        
        internal static string PopupControlBadParentArgument {
            get {
                return ResourceManager.GetString("PopupControlBadParentArgument", resourceCulture);
            }
        }
        
        internal static string PreviewKeyDownDescr {
            get {
                return ResourceManager.GetString("PreviewKeyDownDescr", resourceCulture);
            }
        }
        
        internal static string PrintControllerWithStatusDialog_Cancel {
            get {
                return ResourceManager.GetString("PrintControllerWithStatusDialog_Cancel", resourceCulture);
            }
        }
        
        internal static string PrintControllerWithStatusDialog_Canceling {
            get {
                return ResourceManager.GetString("PrintControllerWithStatusDialog_Canceling", resourceCulture);
            }
        }
        
        internal static string PrintControllerWithStatusDialog_DialogTitlePreview {
            get {
                return ResourceManager.GetString("PrintControllerWithStatusDialog_DialogTitlePreview", resourceCulture);
            }
        }
        
        internal static string PrintControllerWithStatusDialog_DialogTitlePrint {
            get {
                return ResourceManager.GetString("PrintControllerWithStatusDialog_DialogTitlePrint", resourceCulture);
            }
        }
        
        internal static string PrintControllerWithStatusDialog_NowPrinting {
            get {
                return ResourceManager.GetString("PrintControllerWithStatusDialog_NowPrinting", resourceCulture);
            }
        }
        
        internal static string PrintPreviewAntiAliasDescr {
            get {
                return ResourceManager.GetString("PrintPreviewAntiAliasDescr", resourceCulture);
            }
        }
        
        internal static string PrintPreviewAutoZoomDescr {
            get {
                return ResourceManager.GetString("PrintPreviewAutoZoomDescr", resourceCulture);
            }
        }
        
        internal static string PrintPreviewColumnsDescr {
            get {
                return ResourceManager.GetString("PrintPreviewColumnsDescr", resourceCulture);
            }
        }
        
        internal static string PrintPreviewControlZoomNegative {
            get {
                return ResourceManager.GetString("PrintPreviewControlZoomNegative", resourceCulture);
            }
        }
        
        internal static string PrintPreviewDialog_Close {
            get {
                return ResourceManager.GetString("PrintPreviewDialog_Close", resourceCulture);
            }
        }
        
        internal static string PrintPreviewDialog_FourPages {
            get {
                return ResourceManager.GetString("PrintPreviewDialog_FourPages", resourceCulture);
            }
        }
        
        internal static string PrintPreviewDialog_OnePage {
            get {
                return ResourceManager.GetString("PrintPreviewDialog_OnePage", resourceCulture);
            }
        }
        
        internal static string PrintPreviewDialog_Page {
            get {
                return ResourceManager.GetString("PrintPreviewDialog_Page", resourceCulture);
            }
        }
        
        internal static string PrintPreviewDialog_Print {
            get {
                return ResourceManager.GetString("PrintPreviewDialog_Print", resourceCulture);
            }
        }
        
        internal static string PrintPreviewDialog_PrintPreview {
            get {
                return ResourceManager.GetString("PrintPreviewDialog_PrintPreview", resourceCulture);
            }
        }
        
        internal static string PrintPreviewDialog_SixPages {
            get {
                return ResourceManager.GetString("PrintPreviewDialog_SixPages", resourceCulture);
            }
        }
        
        internal static string PrintPreviewDialog_ThreePages {
            get {
                return ResourceManager.GetString("PrintPreviewDialog_ThreePages", resourceCulture);
            }
        }
        
        internal static string PrintPreviewDialog_TwoPages {
            get {
                return ResourceManager.GetString("PrintPreviewDialog_TwoPages", resourceCulture);
            }
        }
        
        internal static string PrintPreviewDialog_Zoom {
            get {
                return ResourceManager.GetString("PrintPreviewDialog_Zoom", resourceCulture);
            }
        }
        
        internal static string PrintPreviewDialog_Zoom10 {
            get {
                return ResourceManager.GetString("PrintPreviewDialog_Zoom10", resourceCulture);
            }
        }
        
        internal static string PrintPreviewDialog_Zoom100 {
            get {
                return ResourceManager.GetString("PrintPreviewDialog_Zoom100", resourceCulture);
            }
        }
        
        internal static string PrintPreviewDialog_Zoom150 {
            get {
                return ResourceManager.GetString("PrintPreviewDialog_Zoom150", resourceCulture);
            }
        }
        
        internal static string PrintPreviewDialog_Zoom200 {
            get {
                return ResourceManager.GetString("PrintPreviewDialog_Zoom200", resourceCulture);
            }
        }
        
        internal static string PrintPreviewDialog_Zoom25 {
            get {
                return ResourceManager.GetString("PrintPreviewDialog_Zoom25", resourceCulture);
            }
        }
        
        internal static string PrintPreviewDialog_Zoom50 {
            get {
                return ResourceManager.GetString("PrintPreviewDialog_Zoom50", resourceCulture);
            }
        }
        
        internal static string PrintPreviewDialog_Zoom500 {
            get {
                return ResourceManager.GetString("PrintPreviewDialog_Zoom500", resourceCulture);
            }
        }
        
        internal static string PrintPreviewDialog_Zoom75 {
            get {
                return ResourceManager.GetString("PrintPreviewDialog_Zoom75", resourceCulture);
            }
        }
        
        internal static string PrintPreviewDialog_ZoomAuto {
            get {
                return ResourceManager.GetString("PrintPreviewDialog_ZoomAuto", resourceCulture);
            }
        }
        
        internal static string PrintPreviewDocumentDescr {
            get {
                return ResourceManager.GetString("PrintPreviewDocumentDescr", resourceCulture);
            }
        }
        
        internal static string PrintPreviewExceptionPrinting {
            get {
                return ResourceManager.GetString("PrintPreviewExceptionPrinting", resourceCulture);
            }
        }
        
        internal static string PrintPreviewNoPages {
            get {
                return ResourceManager.GetString("PrintPreviewNoPages", resourceCulture);
            }
        }
        
        internal static string PrintPreviewPrintPreviewControlDescr {
            get {
                return ResourceManager.GetString("PrintPreviewPrintPreviewControlDescr", resourceCulture);
            }
        }
        
        internal static string PrintPreviewRowsDescr {
            get {
                return ResourceManager.GetString("PrintPreviewRowsDescr", resourceCulture);
            }
        }
        
        internal static string PrintPreviewStartPageDescr {
            get {
                return ResourceManager.GetString("PrintPreviewStartPageDescr", resourceCulture);
            }
        }
        
        internal static string PrintPreviewZoomDescr {
            get {
                return ResourceManager.GetString("PrintPreviewZoomDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsButtonCheckedGradientBeginDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsButtonCheckedGradientBeginDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsButtonCheckedGradientEndDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsButtonCheckedGradientEndDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsButtonCheckedGradientMiddleDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsButtonCheckedGradientMiddleDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsButtonCheckedHighlightBorderDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsButtonCheckedHighlightBorderDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsButtonCheckedHighlightDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsButtonCheckedHighlightDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsButtonPressedBorderDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsButtonPressedBorderDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsButtonPressedGradientBeginDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsButtonPressedGradientBeginDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsButtonPressedGradientEndDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsButtonPressedGradientEndDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsButtonPressedGradientMiddleDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsButtonPressedGradientMiddleDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsButtonPressedHighlightBorderDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsButtonPressedHighlightBorderDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsButtonPressedHighlightDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsButtonPressedHighlightDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsButtonSelectedBorderDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsButtonSelectedBorderDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsButtonSelectedGradientBeginDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsButtonSelectedGradientBeginDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsButtonSelectedGradientEndDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsButtonSelectedGradientEndDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsButtonSelectedGradientMiddleDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsButtonSelectedGradientMiddleDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsButtonSelectedHighlightBorderDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsButtonSelectedHighlightBorderDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsButtonSelectedHighlightDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsButtonSelectedHighlightDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsCheckBackgroundDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsCheckBackgroundDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsCheckPressedBackgroundDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsCheckPressedBackgroundDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsCheckSelectedBackgroundDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsCheckSelectedBackgroundDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsGripDarkDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsGripDarkDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsGripLightDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsGripLightDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsImageMarginGradientBeginDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsImageMarginGradientBeginDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsImageMarginGradientEndDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsImageMarginGradientEndDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsImageMarginGradientMiddleDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsImageMarginGradientMiddleDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsImageMarginRevealedGradientBeginDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsImageMarginRevealedGradientBeginDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsImageMarginRevealedGradientEndDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsImageMarginRevealedGradientEndDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsImageMarginRevealedGradientMiddleDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsImageMarginRevealedGradientMiddleDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsMenuBorderDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsMenuBorderDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsMenuItemBorderDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsMenuItemBorderDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsMenuItemPressedGradientBeginDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsMenuItemPressedGradientBeginDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsMenuItemPressedGradientEndDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsMenuItemPressedGradientEndDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsMenuItemPressedGradientMiddleDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsMenuItemPressedGradientMiddleDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsMenuItemSelectedDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsMenuItemSelectedDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsMenuItemSelectedGradientBeginDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsMenuItemSelectedGradientBeginDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsMenuItemSelectedGradientEndDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsMenuItemSelectedGradientEndDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsMenuStripGradientBeginDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsMenuStripGradientBeginDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsMenuStripGradientEndDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsMenuStripGradientEndDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsOverflowButtonGradientBeginDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsOverflowButtonGradientBeginDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsOverflowButtonGradientEndDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsOverflowButtonGradientEndDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsOverflowButtonGradientMiddleDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsOverflowButtonGradientMiddleDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsRaftingContainerGradientBeginDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsRaftingContainerGradientBeginDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsRaftingContainerGradientEndDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsRaftingContainerGradientEndDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsSeparatorDarkDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsSeparatorDarkDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsSeparatorLightDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsSeparatorLightDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsStatusStripGradientBeginDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsStatusStripGradientBeginDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsStatusStripGradientEndDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsStatusStripGradientEndDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsToolStripBorderDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsToolStripBorderDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsToolStripContentPanelGradientBeginDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsToolStripContentPanelGradientBeginDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsToolStripContentPanelGradientEndDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsToolStripContentPanelGradientEndDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsToolStripDropDownBackgroundDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsToolStripDropDownBackgroundDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsToolStripGradientBeginDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsToolStripGradientBeginDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsToolStripGradientEndDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsToolStripGradientEndDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsToolStripGradientMiddleDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsToolStripGradientMiddleDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsToolStripPanelGradientBeginDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsToolStripPanelGradientBeginDescr", resourceCulture);
            }
        }
        
        internal static string ProfessionalColorsToolStripPanelGradientEndDescr {
            get {
                return ResourceManager.GetString("ProfessionalColorsToolStripPanelGradientEndDescr", resourceCulture);
            }
        }
        
        internal static string ProgressBarIncrementMarqueeException {
            get {
                return ResourceManager.GetString("ProgressBarIncrementMarqueeException", resourceCulture);
            }
        }
        
        internal static string ProgressBarMarqueeAnimationSpeed {
            get {
                return ResourceManager.GetString("ProgressBarMarqueeAnimationSpeed", resourceCulture);
            }
        }
    }
}
