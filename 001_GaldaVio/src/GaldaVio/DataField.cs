using System;
using System.Threading;

/// <summary>
/// プロパティを保持するクラスです。
/// </summary>
internal class DataField : ValueBase
{
    #region フィールド

    /// <summary>
    /// 値の型を固定するかどうか
    /// </summary>
    internal bool EnforceType;

    private ItemCollection _owner;

    /// <summary>
    /// 値
    /// </summary>
    internal ValueBase Value;

    /// <summary>
    /// ラベル
    /// </summary>
    internal string Label;

    private bool _isDirty;

    private string _note;

    private CodeNameMap _definition;

    private string _name;

    /// <summary>
    /// 値変更時のイベント処理
    /// </summary>
    private EventHandler _valueChanged = delegate { };

    /// <summary>
    /// ラベル変更時のイベント処理
    /// </summary>
    private EventHandler _labelChanged = delegate { };

    #endregion

    #region コンストラクタ

    internal DataField(string name, ValueBase value)
        : this(name, value, string.Empty, true)
    {
    }

    internal DataField(string name, ValueBase value, string label)
        : this(name, value, label, true)
    {
    }

    internal DataField(string name, ValueBase value, bool enforceType)
        : this(name, value, string.Empty, enforceType)
    {
    }

    internal DataField(string name, ValueBase value, string label, bool enforceType)
    {
        this.SetName(name);
        this.Value = value;
        this.Label = label;
        this.EnforceType = enforceType;
        this.SetDirty(true);
        this.SetNote(null);
    }

    #endregion

    #region プロパティ情報の取得

    internal ItemCollection GetOwner()
    {
        return this._owner;
    }

    internal void SetOwner(ItemCollection owner)
    {
        this._owner = owner;
    }

    internal ItemCollection GetOwnerInstance()
    {
        return this.GetOwner();
    }

    internal bool IsTypeEnforced()
    {
        return this.EnforceType;
    }

    internal bool IsDirty()
    {
        return this._isDirty;
    }

    internal void SetDirty(bool dirty)
    {
        this._isDirty = dirty;
    }

    internal string GetNote()
    {
        return this._note;
    }

    internal void SetNote(string note)
    {
        this._note = note;
    }

    internal CodeNameMap GetDefinition()
    {
        return this._definition;
    }

    internal void SetDefinition(CodeNameMap definition)
    {
        this._definition = definition;
    }

    internal virtual string GetName()
    {
        return this._name;
    }

    internal virtual void SetName(string name)
    {
        this._name = name;
    }

    internal ValueBase GetValue()
    {
        return this.Value;
    }

    internal void SetValue(ValueBase value)
    {
        if (this.Value != null && !this.Value.Equals(value))
        {
            if (this.EnforceType && this.Value.GetType() != value.GetType())
            {
                throw new ArgumentException(string.Concat(new object[]
                {
                    ResourceStringTable.GetString(-386576546),
                    this.Value.GetType(),
                    ResourceStringTable.GetString(-386578287),
                    value.GetType()
                }));
            }
            FieldChangedEventArgs2 args = new FieldChangedEventArgs2(this, this.Value);
            this.Value = value;
            this.RaiseValueChanged(args);
        }
    }

    internal string GetLabel()
    {
        return this.Label;
    }

    internal void SetLabel(string label)
    {
        if (this.Label == null || !this.Label.Equals(label))
        {
            FieldChangedEventArgs args = new FieldChangedEventArgs(this, this.Label);
            this.Label = label;
            if (this.GetDefinition() != null)
            {
                this.SetIntValue(this.GetDefinition().GetCode(label));
            }
            this._labelChanged(this, args);
        }
    }

    #endregion

    #region イベント登録

    /// <summary>
    /// 値変更時のイベント処理を登録します。
    /// </summary>
    internal void AddValueChangedHandler(EventHandler handler)
    {
        EventHandler current = this._valueChanged;
        EventHandler expected;
        do
        {
            expected = current;
            EventHandler combined = (EventHandler)Delegate.Combine(expected, handler);
            current = Interlocked.CompareExchange<EventHandler>(ref this._valueChanged, combined, expected);
        } while ((object)current != (object)expected);
    }

    /// <summary>
    /// 値変更時のイベント処理を解除します。
    /// </summary>
    internal void RemoveValueChangedHandler(EventHandler handler)
    {
        EventHandler current = this._valueChanged;
        EventHandler expected;
        do
        {
            expected = current;
            EventHandler removed = (EventHandler)Delegate.Remove(expected, handler);
            current = Interlocked.CompareExchange<EventHandler>(ref this._valueChanged, removed, expected);
        } while ((object)current != (object)expected);
    }

    /// <summary>
    /// ラベル変更時のイベント処理を登録します。
    /// </summary>
    internal void AddLabelChangedHandler(EventHandler handler)
    {
        EventHandler current = this._labelChanged;
        EventHandler expected;
        do
        {
            expected = current;
            EventHandler combined = (EventHandler)Delegate.Combine(expected, handler);
            current = Interlocked.CompareExchange<EventHandler>(ref this._labelChanged, combined, expected);
        } while ((object)current != (object)expected);
    }

    /// <summary>
    /// ラベル変更時のイベント処理を解除します。
    /// </summary>
    internal void RemoveLabelChangedHandler(EventHandler handler)
    {
        EventHandler current = this._labelChanged;
        EventHandler expected;
        do
        {
            expected = current;
            EventHandler removed = (EventHandler)Delegate.Remove(expected, handler);
            current = Interlocked.CompareExchange<EventHandler>(ref this._labelChanged, removed, expected);
        } while ((object)current != (object)expected);
    }

    #endregion

    #region 値の取得と設定

    internal static DataField CreateWithDefinition(string name, CodeNameMap definition)
    {
        DataField field = new DataField(name, new IntValue());
        int code = definition.GetSelectedCode().Value;
        if (code == 0)
        {
            field.SetIntValue(1);
        }
        field.SetDefinition(definition);
        field.SetIntValue(code);
        return field;
    }

    internal bool GetBoolValue()
    {
        if (this.Value.GetType() == typeof(BooleanValue))
        {
            return (this.Value as BooleanValue).GetValue();
        }
        throw new InvalidOperationException(ResourceStringTable.GetString(-386578303) + this.GetName() + ResourceStringTable.GetString(-386578272));
    }

    internal void SetBoolValue(bool value)
    {
        if (!this.CanAssign<BooleanValue, bool>(value, ResourceStringTable.GetString(-386578217)))
        {
            return;
        }
        ValueBase oldValue;
        if (this.Value.GetType() == typeof(BooleanValue))
        {
            oldValue = new BooleanValue((this.Value as BooleanValue).GetValue());
            (this.Value as BooleanValue).SetValue(value);
        }
        else
        {
            oldValue = this.Value;
            this.Value = new BooleanValue(value);
        }
        this.RaiseValueChanged(new FieldChangedEventArgs2(this, oldValue));
    }

    internal int GetIntValue()
    {
        if (this.Value.GetType() == typeof(IntValue))
        {
            return (this.Value as IntValue).GetValue();
        }
        throw new InvalidOperationException(ResourceStringTable.GetString(-386578303) + this.GetName() + ResourceStringTable.GetString(-386578233));
    }

    internal void SetIntValue(int value)
    {
        if (!this.CanAssign<IntValue, int>(value, ResourceStringTable.GetString(-386578179)))
        {
            return;
        }
        if (this.GetDefinition() != null)
        {
            this.SetLabel(this.GetDefinition().GetName(value));
            if (!this.GetDefinition().HasName(value))
            {
                value = this.GetDefinition().GetSelectedCode().Value;
            }
        }
        ValueBase oldValue;
        if (this.Value.GetType() == typeof(IntValue))
        {
            oldValue = new IntValue((this.Value as IntValue).GetValue());
            (this.Value as IntValue).SetValue(value);
        }
        else
        {
            oldValue = this.Value;
            this.Value = new IntValue(value);
        }
        this.RaiseValueChanged(new FieldChangedEventArgs2(this, oldValue));
    }

    internal double GetDoubleValue()
    {
        if (this.Value.GetType() == typeof(DoubleValue))
        {
            return (this.Value as DoubleValue).GetValue();
        }
        throw new InvalidOperationException(ResourceStringTable.GetString(-386578303) + this.GetName() + ResourceStringTable.GetString(-386578196));
    }

    internal void SetDoubleValue(double value)
    {
        if (!this.CanAssign<DoubleValue, double>(value, ResourceStringTable.GetString(-386578427)))
        {
            return;
        }
        ValueBase oldValue;
        if (this.Value.GetType() == typeof(DoubleValue))
        {
            oldValue = new DoubleValue((this.Value as DoubleValue).GetValue());
            (this.Value as DoubleValue).SetValue(value);
        }
        else
        {
            oldValue = this.Value;
            this.Value = new DoubleValue(value);
        }
        this.RaiseValueChanged(new FieldChangedEventArgs2(this, oldValue));
    }

    internal string GetStringValue()
    {
        if (this.Value.GetType() == typeof(StringValue))
        {
            return (this.Value as StringValue).GetValue();
        }
        throw new InvalidOperationException(ResourceStringTable.GetString(-386578303) + this.GetName() + ResourceStringTable.GetString(-386578377));
    }

    internal void SetStringValue(string value)
    {
        if (!this.CanAssign<StringValue, string>(value, ResourceStringTable.GetString(-386578352)))
        {
            return;
        }
        ValueBase oldValue;
        if (this.Value.GetType() == typeof(StringValue))
        {
            oldValue = new StringValue((this.Value as StringValue).GetValue());
            (this.Value as StringValue).SetValue(value);
        }
        else
        {
            oldValue = this.Value;
            this.Value = new StringValue(value);
        }
        this.RaiseValueChanged(new FieldChangedEventArgs2(this, oldValue));
    }

    internal Guid GetGuidValue()
    {
        if (this.Value.GetType() == typeof(GuidValue))
        {
            return (this.Value as GuidValue).GetValue();
        }
        throw new InvalidOperationException(ResourceStringTable.GetString(-386578303) + this.GetName() + ResourceStringTable.GetString(-386578366));
    }

    internal void SetGuidValue(Guid value)
    {
        if (!this.CanAssign<GuidValue, Guid>(value, ResourceStringTable.GetString(-386578311)))
        {
            return;
        }
        ValueBase oldValue;
        if (this.Value.GetType() == typeof(GuidValue))
        {
            oldValue = new GuidValue((this.Value as GuidValue).GetValue());
            (this.Value as GuidValue).SetValue(value);
        }
        else
        {
            oldValue = this.Value;
            this.Value = new GuidValue(value);
        }
        this.RaiseValueChanged(new FieldChangedEventArgs2(this, oldValue));
    }

    internal DateTime GetDateValue()
    {
        if (this.Value.GetType() == typeof(BlobValue))
        {
            return (this.Value as BlobValue).GetValue();
        }
        throw new InvalidOperationException(ResourceStringTable.GetString(-386578303) + this.GetName() + ResourceStringTable.GetString(-386578327));
    }

    internal void SetDateValue(DateTime value)
    {
        if (!this.CanAssign<BlobValue, DateTime>(value, ResourceStringTable.GetString(-386578044)))
        {
            return;
        }
        ValueBase oldValue;
        if (this.Value.GetType() == typeof(BlobValue))
        {
            oldValue = new BlobValue((this.Value as BlobValue).GetValue());
            (this.Value as BlobValue).SetValue(value);
        }
        else
        {
            oldValue = this.Value;
            this.Value = new BlobValue(value);
        }
        this.RaiseValueChanged(new FieldChangedEventArgs2(this, oldValue));
    }

    /// <summary>
    /// 値を設定できるか判定します。値が変わらない場合は false を返します。
    /// </summary>
    private bool CanAssign<T, U>(U value, string typeName)
    {
        if (this.Value == null)
        {
            throw new InvalidOperationException(ResourceStringTable.GetString(-386578303) + this.GetName() + ResourceStringTable.GetString(-386577992));
        }
        if (this.EnforceType && this.Value.GetType() != typeof(T))
        {
            throw new ArgumentException(string.Concat(new object[]
            {
                ResourceStringTable.GetString(-386578009),
                this.GetName(),
                ResourceStringTable.GetString(-386577984),
                typeName,
                ResourceStringTable.GetString(-386577969),
                this.Value.GetType()
            }));
        }
        if ((this.Value as ValueBase2).GetBoxedValue().Equals(value))
        {
            return false;
        }
        return true;
    }

    internal string GetDisplayText()
    {
        if (!this.IsContainer())
        {
            if (this.GetDefinition() != null)
            {
                return this.GetLabel();
            }
            return (this.GetValue() as ValueBase2).GetDisplayText();
        }
        throw new InvalidOperationException(ResourceStringTable.GetString(-386577925) + this.GetName() + ResourceStringTable.GetString(-386578159));
    }

    internal void SetDisplayText(string text)
    {
        if (!this.IsContainer())
        {
            ValueBase newValue = (ValueBase)(this.GetValue() as ValueBase2).Clone();
            (newValue as ValueBase2).Parse(text);
            if (newValue.Equals(this.GetValue()))
            {
                return;
            }
            this.SetValue(newValue);
            return;
        }
        throw new InvalidOperationException(ResourceStringTable.GetString(-386577925) + this.GetName() + ResourceStringTable.GetString(-386578159));
    }

    internal void MergeFrom(DataField other)
    {
        if (this.Value == null)
        {
            throw new InvalidOperationException(ResourceStringTable.GetString(-386578303) + this.GetName() + ResourceStringTable.GetString(-386577992));
        }
        if (this.EnforceType && this.Value.GetType() != other.Value.GetType())
        {
            throw new ArgumentException(string.Concat(new object[]
            {
                ResourceStringTable.GetString(-386578009),
                this.GetName(),
                ResourceStringTable.GetString(-386577984),
                other.Value.GetType(),
                ResourceStringTable.GetString(-386577969),
                this.Value.GetType()
            }));
        }
        ValueBase2 current = this.Value as ValueBase2;
        if (current == null)
        {
            throw new ArgumentException(ResourceStringTable.GetString(-386578169));
        }
        if (current.Equals(other.Value))
        {
            return;
        }
        ValueBase2 oldValue = current.Clone() as ValueBase2;
        current.CopyFrom(other.Value as ValueBase2);
        this.SetLabel(other.GetLabel());
        this.RaiseValueChanged(new FieldChangedEventArgs2(this, oldValue));
    }

    #endregion

    #region 内部メソッド

    /// <summary>
    /// 値変更イベントを発生させます。
    /// </summary>
    internal void RaiseValueChanged(FieldChangedEventArgs2 e)
    {
        this._valueChanged(this, e);
    }

    internal override void SetRawData(object value)
    {
        throw new InvalidOperationException();
    }

    internal override object GetRawData()
    {
        throw new InvalidOperationException();
    }

    #endregion
}
