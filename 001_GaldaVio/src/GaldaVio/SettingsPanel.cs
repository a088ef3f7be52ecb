using System;

/// <summary>
/// ボード側での処理に使用するパラメータ定義
/// </summary>
internal sealed class SettingsPanel : ControlBase
{
    private DataField _intervalTime;

    private DataField _rotYawReqLeft;

    private DataField _rotYawReqRight;

    private DataField _rotYawReqZero;

    public SettingsPanel()
    {
        this.SetKind(ResourceStringTable.GetString(-386571471));

        BindingRegistry.SetMinimum(0d);
        BindingRegistry.SetMaximum(100d);
        this.ParamInitFlag = true;
        this.ParamInitReceiveFlag = false;

        this.SetDelayField(new DataField(ResourceStringTable.GetString(-386571482), new IntValue(500)));
        this.AddItem(this.GetDelayField());
        this.SetMinimumField(new DataField(ResourceStringTable.GetString(-386571429), new DoubleValue(double.NaN)));
        this.AddItem(this.GetMinimumField());
        this.SetMaximumField(new DataField(ResourceStringTable.GetString(-386567197), new DoubleValue(double.NaN)));
        this.AddItem(this.GetMaximumField());
        this.SetOffsetField(new DataField(ResourceStringTable.GetString(-386567403), new DoubleValue(double.NaN)));
        this.AddItem(this.GetOffsetField());

        this.SetIndex(0);
        this.SetVisible(false);
        this.SetRequiredDrawing(false);
        this.SetLayer(0);
        this.SetEditable(false);
        this.SetType(ResourceStringTable.GetString(-386576625));
    }

    internal DataField GetDelayField()
    {
        return this._intervalTime;
    }

    private void SetDelayField(DataField field)
    {
        this._intervalTime = field;
    }

    internal DataField GetMinimumField()
    {
        return this._rotYawReqLeft;
    }

    private void SetMinimumField(DataField field)
    {
        this._rotYawReqLeft = field;
    }

    internal DataField GetMaximumField()
    {
        return this._rotYawReqRight;
    }

    private void SetMaximumField(DataField field)
    {
        this._rotYawReqRight = field;
    }

    internal DataField GetOffsetField()
    {
        return this._rotYawReqZero;
    }

    private void SetOffsetField(DataField field)
    {
        this._rotYawReqZero = field;
    }

    internal int GetDelay()
    {
        return this.GetDelayField().GetIntValue();
    }

    internal void SetDelay(int value)
    {
        this.GetDelayField().SetIntValue(value);
    }

    internal double GetMinimum()
    {
        return this.GetMinimumField().GetDoubleValue();
    }

    internal void SetMinimum(double value)
    {
        this.GetMinimumField().SetDoubleValue(value);
    }

    internal double GetMaximum()
    {
        return this.GetMaximumField().GetDoubleValue();
    }

    internal void SetMaximum(double value)
    {
        this.GetMaximumField().SetDoubleValue(value);
    }

    internal double GetOffset()
    {
        return this.GetOffsetField().GetDoubleValue();
    }

    internal void SetOffset(double value)
    {
        this.GetOffsetField().SetDoubleValue(value);
    }

    internal override int UpdateInterval
    {
        get
        {
            return this.GetDelay();
        }
    }

    internal override ConfigurationPanel CreateConfigurationPanel()
    {
        return null;
    }

    internal override bool Accepts(object sender, ValueChangeArgs args)
    {
        return false;
    }

    internal override bool HandleActivate(bool interrupt)
    {
        if (base.HandleActivate(interrupt))
        {
            return true;
        }
        this.ApplyMinimum(interrupt);
        return true;
    }

    private void ApplyMinimum(bool interrupt)
    {
        if (!Double.IsNaN(this.GetMinimum()))
        {
            this.SendValue(ResourceStringTable.GetString(-386571442), this.GetMinimum());
            this.SendValue(ResourceStringTable.GetString(-386571398), this.GetMinimum());
        }
    }

    internal override bool HandleIncrease(bool interrupt)
    {
        if (base.HandleIncrease(interrupt))
        {
            return true;
        }
        this.ApplyMaximum(interrupt);
        return true;
    }

    private void ApplyMaximum(bool interrupt)
    {
        if (!Double.IsNaN(this.GetMaximum()))
        {
            this.SendValue(ResourceStringTable.GetString(-386571414), this.GetMaximum());
            this.SendValue(ResourceStringTable.GetString(-386571398), this.GetMaximum());
        }
    }

    internal override bool HandleReset(bool interrupt)
    {
        if (base.HandleReset(interrupt))
        {
            return true;
        }
        this.ApplyOffset(interrupt);
        return true;
    }

    private void ApplyOffset(bool interrupt)
    {
        if (!Double.IsNaN(this.GetOffset()))
        {
            this.SendValue(ResourceStringTable.GetString(-386571414), this.GetOffset());
            this.SendValue(ResourceStringTable.GetString(-386571398), this.GetOffset());
        }
    }

    internal override bool HandleConfirm(bool interrupt)
    {
        return false;
    }

    public override void NotifyItemChanged(object sender, EntryEventArgs e)
    {
    }

    internal override void Reset()
    {
        base.Reset();
        this.ApplyDoubleValue(this.GetStyleGroup(), ResourceStringTable.GetString(-386573988), 0d);
        this.ApplyDoubleValue(this.GetThemeGroup(), ResourceStringTable.GetString(-386579761), 0d);
        this.ApplyDoubleValue(this.GetReportGroup(), ResourceStringTable.GetString(-386579932), 0d);
    }
}
