using System;
using System.Collections;

using log4net;

internal sealed class SizeScaler : IDeviceCommandSink
{
    private int mode;
    private int pageWidth;
    private int pageHeight;
    private double unitFactorX;
    private double unitFactorY;
    private double scaleX;
    private double scaleY;
    private RenderOptions screen;

    internal SizeScaler(RenderOptions screen, int mode, int pageWidth, int pageHeight)
    {
        SetScreen(screen);
        this.mode = mode;
        this.pageWidth = pageWidth;
        this.pageHeight = pageHeight;
        InitializeUnitFactors();
        InitializeScales();
    }

    private static readonly ILog log = LogManager.GetLogger(typeof(SizeScaler));

    internal RenderOptions GetScreen()
    {
        return screen;
    }

    internal void SetScreen(RenderOptions value)
    {
        screen = value;
    }

    internal double GetXScale()
    {
        return scaleX;
    }

    internal double GetYScale()
    {
        return scaleY;
    }

    private void InitializeUnitFactors()
    {
        unitFactorX = 0.03779527559055118;
        unitFactorY = 0.03779527559055118;
    }

    private void InitializeScales()
    {
        scaleX = 1d;
        scaleY = 1d;
        // the page's size to the client's screen; in mode 1/2 the page may be turned against the screen
        int width = screen.GetWidth();
        int height = screen.GetHeight();
        if (mode != 0 && (width > height) != (pageWidth > pageHeight))
        {
            width = screen.GetHeight();
            height = screen.GetWidth();
        }
        if (width > 0 && height > 0 && pageWidth > 0 && pageHeight > 0)
        {
            scaleX = (double)width / pageWidth;
            scaleY = (double)height / pageHeight;
        }
    }

    public void Visit(DomDocument document, bool enter, int depth)
    {
        if (enter)
        {
            document.VisitChildren(this, depth);
            document.scaledWidth = (int)(document.width * scaleX);
            document.scaledHeight = (int)(document.height * scaleY);
            document.scaleX = (int)(100d * scaleX);
            document.scaleY = (int)(100d * scaleY);
        }
    }

    public void VisitElement(ElementNode element, bool enter, int depth)
    {
        ScaleElement(element);
    }

    private void ScaleElement(ElementNode element)
    {
        ScalePosition(element);
        ScaleNamedOperations(element);
    }

    private void ScalePosition(ElementNode element)
    {
        if (element.GetParent() is ContainerNode)
        {
            element.SetX(0);
            element.SetY(0);
        }
        else
        {
            ScaleField(element.GetXField(), unitFactorX, scaleX);
            ScaleField(element.GetYField(), unitFactorY, scaleY);
        }
        if (element is ViewSettings && (element as ViewSettings).IsBelowHeader() && element.GetParent() is ContainerNode)
        {
            element.SetY(element.GetY() + (int)(Math.Round(846d * unitFactorY, 0) * scaleY));
        }
        ScaleDimensions(element);
    }

    private void ScaleDimensions(ElementNode element)
    {
        ScaleField(element.GetWidthField(), unitFactorX, scaleX);
        ScaleField(element.GetHeightField(), unitFactorY, scaleY);
        ScaleField(element.GetLeftMarginField(), unitFactorX, scaleX);
        ScaleField(element.GetTopMarginField(), unitFactorY, scaleY);
        ScaleField(element.GetLeftPaddingField(), unitFactorX, scaleX);
        ScaleField(element.GetTopPaddingField(), unitFactorY, scaleY);
        ScaleField(element.GetRightMarginField(), unitFactorX, scaleX);
        ScaleField(element.GetBottomMarginField(), unitFactorY, scaleY);
        ScaleField(element.GetRightPaddingField(), unitFactorX, scaleX);
        ScaleField(element.GetBottomPaddingField(), unitFactorY, scaleY);
        ScaleReport(element.GetReportGroup());
        if (element is ReadOnlyPanel)
        {
            ScaleView((element as ReadOnlyPanel).GetViewSettings());
        }
        if (element is DynamicPanel2)
        {
            ScaleView((element as DynamicPanel2).GetViewSettings());
        }
        if (element is RangeSliderControl2)
        {
            ScaleView((element as RangeSliderControl2).GetUnitEntry());
        }
        if (element is DateValueBinding)
        {
            ScaleView((element as DateValueBinding).GetClientNode());
        }
        if (element is ClockControl)
        {
            ScaleView((element as ClockControl).GetDateTimeInput());
        }
        if (element is FormSectionBase)
        {
            ScaleView((element as FormSectionBase).GetDetailsGroup());
            ScaleView((element as FormSectionBase).GetValueGroup());
        }
        if (element is ControlPanelModel)
        {
            ScaleField((element as ControlPanelModel).AutoRefreshDelaySetting(), unitFactorX, scaleX);
            ScaleField((element as ControlPanelModel).AutoRefreshPeriodSetting(), unitFactorX, scaleX);
            ScaleField((element as ControlPanelModel).MirrorOffsetSetting(), unitFactorX, scaleX);
            ScaleField((element as ControlPanelModel).MirrorLimitSetting(), unitFactorX, scaleX);
            ScaleField((element as ControlPanelModel).GridSizeSetting(), unitFactorX, scaleX);
            ScaleField((element as ControlPanelModel).WindowWidthSetting(), unitFactorX, scaleX);
            ScaleField((element as ControlPanelModel).WindowHeightSetting(), unitFactorY, scaleY);
        }
        if (element is AlarmSheetControl)
        {
            for (int index = 0; index < 2; index++)
            {
                ScaleField((element as AlarmSheetControl).GetChartWidthFields()[index], unitFactorX, scaleX);
                ScaleField((element as AlarmSheetControl).GetChartHeightFields()[index], unitFactorX, scaleX);
                ScaleField((element as AlarmSheetControl).GetLabelWidthFields()[index], unitFactorX, scaleX);
                ScaleField((element as AlarmSheetControl).GetLabelHeightFields()[index], unitFactorX, scaleX);
                ScaleField((element as AlarmSheetControl).GetValueWidthFields()[index], unitFactorX, scaleX);
                ScaleField((element as AlarmSheetControl).GetWidthFields()[index], unitFactorX, scaleX);
                ScaleField((element as AlarmSheetControl).GetHeightFields()[index], unitFactorY, scaleY);
            }
        }
    }

    private void ScaleField(DataField field, double unitFactor, double scale)
    {
        if (field.GetIntValue() > 0)
        {
            field.SetIntValue((int)((int)Math.Round(field.GetIntValue() * unitFactor, 0) * scale));
            if (field.GetIntValue() < 1)
            {
                field.SetIntValue(1);
            }
        }
    }

    private void ScaleNamedOperations(ElementNode element)
    {
        foreach (DictionaryEntry entry in element.GetDataStore())
        {
            if (entry.Value is NameSetting)
            {
                DualTextField fields;
                NamedOperation operation;
                fields = (entry.Value as NameSetting).FindItem(ResourceStringTable.GetString(-386580252)) as DualTextField;
                if (fields != null)
                {
                    foreach (DictionaryEntry field in fields)
                    {
                        operation = field.Value as NamedOperation;
                        ScaleOperation(operation);
                    }
                }
            }
        }
    }

    private void ScaleOperation(NamedOperation operation)
    {
        if (operation != null)
        {
            DomOperationDefaults defaults = operation.FindItem(ResourceStringTable.GetString(-386580024)) as DomOperationDefaults;
            if (!ScaleDefaults(defaults))
            {
                LayoutSettings layout = operation.FindItem(ResourceStringTable.GetString(-386580392)) as LayoutSettings;
                if (layout != null)
                {
                    defaults = (layout.FindItem(ResourceStringTable.GetString(-386580093)) as BlankRecord).FindItem(ResourceStringTable.GetString(-386580024)) as DomOperationDefaults;
                    ScaleDefaults(defaults);
                    foreach (DictionaryEntry entry in layout.FindItem(ResourceStringTable.GetString(-386580040)) as ItemCollection)
                    {
                        defaults = (entry.Value as BlankRecord).FindItem(ResourceStringTable.GetString(-386580024)) as DomOperationDefaults;
                        ScaleDefaults(defaults);
                    }
                }
            }
        }
    }

    private bool ScaleDefaults(DomOperationDefaults defaults)
    {
        if (ScaleReport(defaults))
        {
            return true;
        }
        if (ScaleView(defaults))
        {
            return true;
        }
        return false;
    }

    private bool ScaleReport(DomOperationDefaults defaults)
    {
        bool scaled = false;
        if (defaults != null && defaults is ReportSettings)
        {
            ReportSettings report = defaults as ReportSettings;
            report.GetTertiaryCountSetting().SetIntValue(report.GetPrimaryCount());
            report.GetSecondaryCountSetting().SetIntValue(report.GetPrimaryCount());
            ScaleField(report.GetTertiaryCountSetting(), unitFactorX, scaleX);
            ScaleField(report.GetSecondaryCountSetting(), unitFactorY, scaleY);
            ScaleField(report.GetPrimaryCountSetting(), unitFactorY, scaleX);
            scaled = true;
        }
        return scaled;
    }

    private bool ScaleView(DomOperationDefaults defaults)
    {
        bool scaled = false;
        if (defaults != null && defaults is ViewSettings2)
        {
            ViewSettings2 view = defaults as ViewSettings2;
            ScaleField(view.GetPageSizeField(), 1d, scaleY);
            scaled = true;
        }
        return scaled;
    }
}
