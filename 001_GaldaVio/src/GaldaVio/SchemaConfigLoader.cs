/*
 * Rebuilds a DomDocument tree from an XML settings file. LoadFromPath opens and parses the file
 * and maps read failures to ConfigException codes. LoadFromDocument takes the schema namespace
 * from a root attribute, validates against the matching XSD under the settings root path, and then
 * RestoreXmlMain walks the tree. Controls are created by the settings' control factory, and
 * RestoreEsValues fills each one from attributes and nested elements, recursing into container
 * children. Every element lookup is qualified by the namespace stored in _Version, so it must be
 * set before any restore step runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using log4net;
using System.Xml;
using System.Xml.Schema;
using System.IO;

/// <summary>
/// ファイルの内容部分を復元するためのクラス
/// </summary>
internal sealed class SchemaConfigLoader : IDocumentLoader
{
  /// <summary>
  /// 復元に使う設定
  /// </summary>
  private IProjectSettings _Settings;

  /// <summary>
  /// ファイルのルート要素の属性から読み取る識別子
  /// </summary>
  internal string formatVersion = ResourceStringTable.GetString(-386579360);

  /// <summary>
  /// ファイルのバージョン(スキーマの名前空間)
  /// </summary>
  private string _Version = ResourceStringTable.GetString(-386579346);

  /// <summary>
  /// コンストラクター
  /// </summary>
  /// <param name="settings"></param>
  internal SchemaConfigLoader(IProjectSettings settings)
  {
    // The settings supply the XSD root path, the control factory and the label filter, and are
    // handed to every node and item the loader creates.
    _Settings = settings;
  }

  /// <summary>
  /// ロガー
  /// </summary>
  private static readonly ILog mLog = LogManager.GetLogger(typeof(SchemaConfigLoader));

  /// <summary>
  /// デバッグ情報出力
  /// false : 出力しない
  /// true : 出力する
  /// </summary>
  private static bool mIsDebug = false;

  #region IDocumentLoader

  /// <summary>
  /// ファイルのルート要素から読み取った識別子を返す
  /// </summary>
  /// <returns></returns>
  string IDocumentLoader.GetFormatVersion()
  {
    // This returns the initial resource value until LoadFromDocument finds the version attribute
    // on a root, so call it after loading. A later load without that attribute keeps the earlier
    // value.
    return formatVersion;
  }

  #endregion

  /// <summary>
  /// ファイルの内容部分を復元する
  /// </summary>
  /// <param name="document">復元するファイルの内容</param>
  public DomDocument LoadFromDocument(XDocument document)
  {
    // The attribute is looked up by a name with no namespace, so only an unqualified attribute on
    // the root is read.
    XAttribute versionAttribute = document.Root.Attribute(ResourceStringTable.GetString(-386579016));
    if (versionAttribute != null)
    {
      formatVersion = versionAttribute.Value;
    }

    // schemaを取得する
    string schemaNamespace = GetSchema(document.Root);
    // A root with no recognised schema attribute cannot be validated or walked, and it ends in a
    // ParseSchema error.
    if (schemaNamespace != null)
    {
      // GetSchema returns only keys present in SchemaRegistry.SchemaNameSpace, so this indexer
      // finds an entry.
      string schemaPath = SchemaRegistry.SchemaNameSpace[schemaNamespace];
      // This must be set before RestoreXmlMain, because every XName.Get in the restore methods
      // uses _Version as its namespace; with the old value, elements in the file's namespace would
      // not be found.
      _Version = schemaNamespace;

      // XSDのパスを指定してXmlSchemaSetに登録する
      XmlSchemaSet xSchemas = new XmlSchemaSet();
      // The XSD path is the settings root path and the registry entry joined by plain string
      // concatenation, with no separator added.
      xSchemas.Add(schemaNamespace, _Settings.GetRootPath() + schemaPath);
      // With a null handler, XDocument.Validate throws XmlSchemaValidationException on the first
      // error, so an invalid file stops here before any node is built.
      document.Validate(xSchemas, null);

      DomDocument domDocument = new DomDocument();
      domDocument.SetSettings(_Settings);
      // Settings are set before Initialize, the same order RestoreControl uses for every control.
      domDocument.Initialize();
      if (document != null)
      {
        RestoreXmlMain(domDocument, document);
      }

      return domDocument;
    }
    else
    {
      throw new ConfigException(ExceptionId.ParseSchema, false);
    }
  }

  /// <summary>
  /// schemaを取得する
  /// </summary>
  /// <param name="root">XMLファイル</param>
  private string GetSchema(XElement root)
  {
    // Takes the value of the first root attribute that is in the expected namespace and whose
    // value is a registered schema key. The result is null when none matches, for example when the
    // namespace is right but the value is unknown.
    String url = null;
    foreach (XAttribute attribute in root.Attributes())
    {
      if (attribute.Name.NamespaceName == ResourceStringTable.GetString(-386579034) && SchemaRegistry.SchemaNameSpace.ContainsKey(attribute.Value))
      {
        url = attribute.Value;
        break;
      }
    }
    return url;
  }

  /// <summary>
  /// ファイルの内容パラーメータ復元する
  /// </summary>
  /// <param name="filePath">復元するファイルのパス</param>
  public DomDocument LoadFromPath(string filePath)
  {
    try
    {
      // FileShare.ReadWrite lets the file be opened while another process holds it open for
      // writing.
      using (System.IO.FileStream stream = new System.IO.FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
      {
        XDocument xDoc = XDocument.Load(XmlReader.Create(stream));

        return LoadFromDocument(xDoc);
      }
    }
    catch (FileNotFoundException e)
    {
      // Missing files, invalid XML and schema-invalid files each get their own code and keep the
      // full path as the argument.
      throw new ConfigException(ExceptionId.FileNotFound, false, e, filePath);
    }
    catch (XmlException e)
    {
      throw new ConfigException(ExceptionId.FileNotValidXml, false, e, filePath);
    }
    catch (XmlSchemaValidationException e)
    {
      throw new ConfigException(ExceptionId.FileNotValidSchema, false, e, filePath);
    }
    catch (Exception e)
    {
      // Exceptions not matched above, such as errors thrown while restoring values, are rewrapped
      // as FileUnknown. The argument is the name of the containing folder: for
      // /work/proj/settings.xml it is proj.
      throw new ConfigException(ExceptionId.FileUnknown, false, e, Path.GetFileName(Path.GetDirectoryName(filePath)));
    }
  }

  /// <summary>
  /// ルートの設定と子要素を復元する
  /// </summary>
  /// <param name="domDocument">設定先のオブジェクト</param>
  /// <param name="document">ファイルの内容</param>
  private void RestoreXmlMain(DomDocument domDocument, XDocument document)
  {
    // Document attributes are loaded first. Network and storage settings are then read from the
    // root; logger settings are read only for container controls.
    domDocument.LoadAttributes();

    RestoreNetwork(domDocument, document.Root);
    RestoreStorage(domDocument, document.Root);

    // XDocument.Element can match only the root, so this goes from the root to one child element
    // and takes that child's elements as the top-level controls. Both elements must exist in the
    // _Version namespace or this line throws.
    IEnumerable<XElement> controls = document.Element(XName.Get(ResourceStringTable.GetString(-386575993), _Version)).Element(XName.Get(ResourceStringTable.GetString(-386578998), _Version)).Elements();
    // The document passes itself as parent, and each restored control is registered on the
    // document.
    RestoreControls(domDocument, domDocument, controls);
  }

  /// <summary>
  /// 子の要素を作成し、親に登録する
  /// </summary>
  /// <param name="domDocument">登録先</param>
  /// <param name="parent">親の要素</param>
  /// <param name="elements">子の要素情報</param>
  private void RestoreControls(DomDocument domDocument, IEventSource parent, IEnumerable<XElement> elements)
  {
    // Wrapper elements are expanded one level first, so each listed element becomes its own
    // control.
    IList<XElement> children = GetChildList(elements);

    foreach (XElement element in children)
    {
      // A null result means the factory knows no control for that element name; such elements are
      // skipped without a message.
      ElementNode es = RestoreControl(element);
      if (es != null)
      {
        // 属性を読み込み
        es.LoadAttributes();
        // 親に登録する
        domDocument.AddChild(es);
      }
    }
  }

  /// <summary>
  /// 複数の要素をまとめた要素は下層の子を取得する
  /// </summary>
  /// <param name="elements"></param>
  private IList<XElement> GetChildList(IEnumerable<XElement> elements)
  {
    // For children [A, W(B, C), D], where W has the wrapper name, the result is [A, B, C, D]. An
    // empty wrapper adds nothing, and wrappers are expanded only one level deep.
    IList<XElement> children = new List<XElement>();
    foreach (XElement element in elements)
    {
      if (element.Name.LocalName == ResourceStringTable.GetString(-386578949))
      {
        if (element.HasElements)
        {
          foreach (XElement child in element.Elements())
          {
            children.Add(child);
          }
        }
        continue;
      }
      children.Add(element);
    }
    return children;
  }

  /// <summary>
  /// XML要素に対応するクラスを返す
  /// </summary>
  /// <param name="ce">XML内の要素情報</param>
  /// <returns>要素に対応したオブジェクト</returns>
  private ElementNode RestoreControl(XElement ce)
  {
    // A wrapper that reaches this method, for example one nested in another wrapper or a container
    // child slot, yields only its first child element. Any others are ignored, and an empty
    // wrapper gives null.
    if (ce.Name.LocalName == ResourceStringTable.GetString(-386578949))
    {
      if (ce.HasElements) ce = ce.Elements().FirstOrDefault();
      else return null;
    }

    // The element's local name alone selects the control type; its namespace plays no part here.
    ElementNode es = _Settings.GetControlFactory().CreateControl(ce.Name.LocalName);

    if (es != null)
    {
      // SetSettings and Initialize run before any value is restored, so restored values overwrite
      // whatever Initialize set.
      es.SetSettings(_Settings);
      es.Initialize();

      RestoreEsValues(es, ce);
    }

    return es;
  }

  /// <summary>
  /// 要素に設定を復元する
  /// </summary>
  /// <param name="es">要素</param>
  /// <param name="ce">要素の設定情報XML</param>
  private void RestoreEsValues(ElementNode es, XElement ce)
  {
    // These common steps run for every control in this order, so a later step that writes the same
    // item overwrites an earlier one.
    RestoreAttribute(es, ce);
    RestoreGroup(es, ce);
    RestoreResolver(es, ce);
    RestoreChoices(es, ce);
    RestoreDataPoints(es, ce);
    RestoreConfigurationPanel(es, ce);

    // Containers also get network, storage and logger settings and their child slots.
    // RestoreChildren calls RestoreControl again, so nested containers are restored recursively.
    if (es is ContainerNode)
    {
      ContainerNode container = es as ContainerNode;
      RestoreNetwork(container, ce);
      RestoreStorage(container, ce);
      RestoreLogger(container, ce);
      RestoreChildren(container, ce);
    }

    // 機能に対応したインスタンスにキャスト
    if (es is SeriesExporter)
    {
      if (es is ControlPanel)
      {
        RestoreControlPanel(es as ControlPanel, ce);
        return;
      }
      RestoreSeriesExporter(es as SeriesExporter, ce);
      return;
    }
    if (es is ClientSubscriptionSession)
    {
      RestoreSubscriptionSession(es as ClientSubscriptionSession, ce);
      return;
    }
    if (es is ViewerPanel)
    {
      RestoreViewerPanel(es as ViewerPanel, ce);
      return;
    }
    if (es is DynamicPanel)
    {
      RestoreDynamicPanel(es as DynamicPanel, ce);
      return;
    }
    if (es is SheetSelectionModel)
    {
      RestoreSheetSelection(es as SheetSelectionModel, ce);
    }
  }

  #region RestoreAttribute

  /// <summary>
  /// 属性値を復元し登録する
  /// </summary>
  /// <param name="es"></param>
  /// <param name="ce"></param>
  private void RestoreAttribute(LifecycleNode es, XElement ce)
  {
    // With no prefix or suffix, each XML attribute maps to the item that has the same local name.
    RestoreAttribute(es, ce, string.Empty, string.Empty);
  }

  /// <summary>
  /// 属性値を復元し登録する
  /// </summary>
  /// <param name="es">要素</param>
  /// <param name="ce">属性値</param>
  /// <param name="prefix">属性値の前に付ける文字列</param>
  /// <param name="suffix">属性値の後に付ける文字列</param>
  private void RestoreAttribute(LifecycleNode es, XElement ce, string prefix, string suffix)
  {
    // Attributes are handled one at a time in element order, so one unknown name does not stop the
    // rest.
    foreach (XAttribute xAtr in ce.Attributes())
    {
      RestoreUnitAttribute(xAtr, es, prefix, suffix);
    }
  }

  /// <summary>
  /// 属性値を復元し登録する
  /// </summary>
  /// <param name="attr">属性値</param>
  /// <param name="es">要素</param>
  /// <param name="prefix">属性値の前に付ける文字列</param>
  /// <param name="suffix">属性値の後に付ける文字列</param>
  private void RestoreUnitAttribute(XAttribute attr, ItemCollection es, string prefix, string suffix)
  {
    // Only the local name is used, so attributes in other namespaces, namespace declarations
    // included, are matched by their bare name.
    string att = attr.Name.LocalName;
    string val = attr.Value;

    if (att == null) return;
    // With prefix p and suffix s, an attribute named n is stored in the item named p + n + s.
    DataField field = es.FindItem(prefix + att + suffix);

    // Unknown names are skipped; the warning is written only when the logger's warn level is on.
    if (field == null)
    {
      if (mLog.IsWarnEnabled)
      {
        RestoreUnitAttrWarn(prefix, suffix, att);
      }
      return;
    }
    // Debug output needs both the static mIsDebug flag and the logger's debug level.
    if (mLog.IsDebugEnabled && mIsDebug)
    {
      RestoreUnitAttrDebug(prefix, att, suffix, val);
    }
    RestoreUnitAttrValue(field, val);
  }

  /// <summary>
  /// 項目にvalを設定する
  /// </summary>
  /// <param name="field">登録箇所</param>
  /// <param name="val">値</param>
  private void RestoreUnitAttrValue(DataField field, string val)
  {
    try
    {
      // GetDefinition is checked first, so the filter's ApplyLabel runs only for fields with no
      // definition. A true result from either check sends the value to SetLabel; otherwise it
      // becomes display text.
      if (field.GetDefinition() != null || _Settings.GetFilter().ApplyLabel(field, val))
      {
        field.SetLabel(val);
      }
      else
      {
        field.SetDisplayText(val);
      }
    }
    catch (Exception e)
    {
      // Any failure while setting the value is rethrown as a ConfigException that carries the
      // field name and the raw value.
      throw new ConfigException(ExceptionId.Other, false, e, field.GetName(), val);
    }
  }

  /// <summary>
  /// ログ出力
  /// </summary>
  /// <param name="prefix"></param>
  /// <param name="att"></param>
  /// <param name="suffix"></param>
  /// <param name="val"></param>
  private void RestoreUnitAttrDebug(string prefix, string att, string suffix, string val)
  {
    string fieldNote = string.Empty;
    // The field note is added only when an affix changes the lookup name, so plain attributes log
    // just their own name.
    if (prefix != string.Empty || suffix != string.Empty)
    {
      fieldNote = ResourceStringTable.GetString(-386579164) + prefix + att + suffix + ResourceStringTable.GetString(-386579120);
    }
    if (mLog.IsDebugEnabled && mIsDebug)
    {
      mLog.Debug(ResourceStringTable.GetString(-386579112) + att + fieldNote + ResourceStringTable.GetString(-386579095) + val + ResourceStringTable.GetString(-386578790));
    }
  }

  /// <summary>
  /// ログ出力
  /// </summary>
  /// <param name="prefix"></param>
  /// <param name="suffix"></param>
  /// <param name="att"></param>
  private void RestoreUnitAttrWarn(string prefix, string suffix, string att)
  {
    // One attribute name is exempt from the warning even though no item carries it.
    if (att == ResourceStringTable.GetString(-386578970))
    {
      return;
    }
    string fieldNote = string.Empty;
    if (prefix != string.Empty || suffix != string.Empty)
    {
      fieldNote = ResourceStringTable.GetString(-386579183) + prefix + att + suffix;
    }
    mLog.Warn(ResourceStringTable.GetString(-386579198) + att + fieldNote);
  }

  #endregion

  /// <summary>
  /// グループ要素内の属性値を復元する
  /// </summary>
  /// <param name="es"></param>
  /// <param name="ce"></param>
  private void RestoreGroup(ElementNode es, XElement ce)
  {
    // The group's blocks are applied in a fixed order: base, two prefixed blocks, a suffixed
    // block, and last. Base and last both map without affixes, so a value in last overwrites the
    // same attribute from base.
    XElement eleGroup = ce.Element(XName.Get(ResourceStringTable.GetString(-386578814), _Version));
    if (eleGroup != null)
    {
      XElement eleBase = eleGroup.Element(XName.Get(ResourceStringTable.GetString(-386578801), _Version));
      if (eleBase != null)
      {
        RestoreAttribute(es, eleBase);
      }
      XElement elePre1 = eleGroup.Element(XName.Get(ResourceStringTable.GetString(-386578754), _Version));
      if (elePre1 != null)
      {
        RestoreAttribute(es, elePre1, ResourceStringTable.GetString(-386578772), string.Empty);
      }
      XElement elePre2 = eleGroup.Element(XName.Get(ResourceStringTable.GetString(-386578727), _Version));
      if (elePre2 != null)
      {
        RestoreAttribute(es, elePre2, ResourceStringTable.GetString(-386578744), string.Empty);
      }
      XElement elePost = eleGroup.Element(XName.Get(ResourceStringTable.GetString(-386578698), _Version));
      if (elePost != null)
      {
        // The suffix is the same resource string as this block's element name, so attribute n here
        // fills the item named n followed by that name.
        RestoreAttribute(es, elePost, string.Empty, ResourceStringTable.GetString(-386578698));
      }
      XElement eleLast = eleGroup.Element(XName.Get(ResourceStringTable.GetString(-386578714), _Version));
      if (eleLast != null)
      {
        RestoreAttribute(es, eleLast);
      }
    }
  }

  /// <summary>
  /// 操作パネルの設定を復元する
  /// </summary>
  /// <param name="es"></param>
  /// <param name="ce"></param>
  private void RestoreControlPanel(ControlPanel es, XElement ce)
  {
    // The shared exporter properties are restored before the panel's own identifier, enabled,
    // label and interval values.
    RestoreSeriesExporter(es, ce);
    string type;
    XElement eleProp = ce.Element(XName.Get(ResourceStringTable.GetString(-386578920), _Version));
    if (eleProp != null)
    {
      XElement eleId = eleProp.Element(XName.Get(ResourceStringTable.GetString(-386578932), _Version));
      if (eleId != null)
      {
        // Identifier, enabled and label each take the same attribute from their own element; a
        // missing attribute passes null to SetTitleText.
        es.GetIdentifier().SetTitleText(GetValueByXmlAttr(eleId, ResourceStringTable.GetString(-386578909)));
      }
      XElement eleEnabled = eleProp.Element(XName.Get(ResourceStringTable.GetString(-386578898), _Version));
      if (eleEnabled != null)
      {
        es.GetEnabled().SetTitleText(GetValueByXmlAttr(eleEnabled, ResourceStringTable.GetString(-386578909)));
      }
      XElement eleLabel = eleProp.Element(XName.Get(ResourceStringTable.GetString(-386578877), _Version));
      if (eleLabel != null)
      {
        es.GetLabel().SetTitleText(GetValueByXmlAttr(eleLabel, ResourceStringTable.GetString(-386578909)));
      }
    }
    // Interval starts as allowed. It turns false as soon as any diagnostic under any data point
    // has a type outside the five accepted values; a diagnostic with no type attribute gives null
    // and also counts as not accepted.
    bool allowed = true;
    XElement eleData = ce.Element(XName.Get(ResourceStringTable.GetString(-386578824), _Version));
    if (eleData != null)
    {
      foreach (XElement point in eleData.Elements(XName.Get(ResourceStringTable.GetString(-386578836), _Version)))
      {
        foreach (XElement diag in point.Elements(XName.Get(ResourceStringTable.GetString(-386578555), _Version)))
        {
          type = GetValueByXmlAttr(diag, ResourceStringTable.GetString(-386578504));
          if (type != ResourceStringTable.GetString(-386578520) && type != ResourceStringTable.GetString(-386578474) && type != ResourceStringTable.GetString(-386578494) && type != ResourceStringTable.GetString(-386578481) && type != ResourceStringTable.GetString(-386578436))
          {
            allowed = false;
            // The break leaves only the inner loop. The outer loop keeps running, but allowed
            // cannot become true again.
            break;
          }
        }
      }
    }
    // The value is stored as bool.ToString text, True or False; with no data element at all it is
    // True.
    es.GetInterval().SetTitleText(allowed.ToString());
  }

  /// <summary>
  /// 表示パネルの名前を復元する
  /// </summary>
  /// <param name="es"></param>
  /// <param name="ce"></param>
  private void RestoreViewerPanel(ViewerPanel es, XElement ce)
  {
    XElement eleProp = ce.Element(XName.Get(ResourceStringTable.GetString(-386578920), _Version));
    if (eleProp != null)
    {
      XElement eleName = eleProp.Element(XName.Get(ResourceStringTable.GetString(-386578453), _Version));
      if (eleName != null)
      {
        es.GetModeSetting().SetStringValue(GetValueByXmlAttr(eleName, ResourceStringTable.GetString(-386578909)));
      }
    }
    // A missing element or attribute leaves the value null, and an empty attribute leaves it
    // empty. Both fall back to the default resource value.
    if (es.GetModeSetting().GetStringValue() == null || es.GetModeSetting().GetStringValue() == string.Empty)
    {
      es.GetModeSetting().SetStringValue(ResourceStringTable.GetString(-386578658));
    }
  }

  /// <summary>
  /// 動的パネルの名前を復元する
  /// </summary>
  /// <param name="es"></param>
  /// <param name="ce"></param>
  private void RestoreDynamicPanel(DynamicPanel es, XElement ce)
  {
    XElement eleProp = ce.Element(XName.Get(ResourceStringTable.GetString(-386578920), _Version));
    if (eleProp != null)
    {
      XElement eleName = eleProp.Element(XName.Get(ResourceStringTable.GetString(-386578453), _Version));
      if (eleName != null)
      {
        es.GetModeSetting().SetStringValue(GetValueByXmlAttr(eleName, ResourceStringTable.GetString(-386578909)));
      }
    }
    // Same fallback as in RestoreViewerPanel: a null or empty mode value is replaced by the
    // default resource value.
    if (es.GetModeSetting().GetStringValue() == null || es.GetModeSetting().GetStringValue() == string.Empty)
    {
      es.GetModeSetting().SetStringValue(ResourceStringTable.GetString(-386578658));
    }
  }

  /// <summary>
  /// 購読セッションの名前を復元する
  /// </summary>
  /// <param name="es"></param>
  /// <param name="ce"></param>
  private void RestoreSubscriptionSession(ClientSubscriptionSession es, XElement ce)
  {
    XElement eleProp = ce.Element(XName.Get(ResourceStringTable.GetString(-386578920), _Version));
    if (eleProp != null)
    {
      XElement eleName = eleProp.Element(XName.Get(ResourceStringTable.GetString(-386578453), _Version));
      if (eleName != null)
      {
        es.GetNameSetting().SetStringValue(GetValueByXmlAttr(eleName, ResourceStringTable.GetString(-386578909)));
      }
    }
    // Here the value goes to the name setting instead of a mode setting, with the same fallback
    // for null or empty.
    if (es.GetNameSetting().GetStringValue() == null || es.GetNameSetting().GetStringValue() == string.Empty)
    {
      es.GetNameSetting().SetStringValue(ResourceStringTable.GetString(-386578658));
    }
  }

  /// <summary>
  /// 系列出力の設定を復元する
  /// </summary>
  /// <param name="es"></param>
  /// <param name="ce"></param>
  private void RestoreSeriesExporter(SeriesExporter es, XElement ce)
  {
    XElement eleProp = ce.Element(XName.Get(ResourceStringTable.GetString(-386578920), _Version));
    if (eleProp != null)
    {
      XElement eleSource = eleProp.Element(XName.Get(ResourceStringTable.GetString(-386578679), _Version));
      if (eleSource != null)
      {
        es.GetSourceItem().SetTitleText(GetValueByXmlAttr(eleSource, ResourceStringTable.GetString(-386578909)));
      }
      XElement eleLabel = eleProp.Element(XName.Get(ResourceStringTable.GetString(-386578625), _Version));
      if (eleLabel != null)
      {
        // Label and color read one shared attribute name, while the value element supplies both
        // label and tooltip from two further attributes. Each absent attribute is passed on as
        // null.
        es.GetLabelItem().SetCaptionValue(GetValueByXmlAttr(eleLabel, ResourceStringTable.GetString(-386578596)));
      }
      XElement eleValue = eleProp.Element(XName.Get(ResourceStringTable.GetString(-386578616), _Version));
      if (eleValue != null)
      {
        es.GetValueItem().SetLabelValue(GetValueByXmlAttr(eleValue, ResourceStringTable.GetString(-386578589)));
        es.GetValueItem().SetTooltipValue(GetValueByXmlAttr(eleValue, ResourceStringTable.GetString(-386580333)));
      }
      XElement eleColor = eleProp.Element(XName.Get(ResourceStringTable.GetString(-386580351), _Version));
      if (eleColor != null)
      {
        es.GetColorItem().SetCaptionValue(GetValueByXmlAttr(eleColor, ResourceStringTable.GetString(-386578596)));
      }
    }
  }

  /// <summary>
  /// シート選択の値を復元する
  /// </summary>
  /// <param name="es"></param>
  /// <param name="ce"></param>
  private void RestoreSheetSelection(SheetSelectionModel es, XElement ce)
  {
    XElement eleProp = ce.Element(XName.Get(ResourceStringTable.GetString(-386578920), _Version));
    if (eleProp != null)
    {
      XElement eleName = eleProp.Element(XName.Get(ResourceStringTable.GetString(-386578453), _Version));
      if (eleName != null)
      {
        es.GetModeSetting().SetStringValue(GetValueByXmlAttr(eleName, ResourceStringTable.GetString(-386578909)));
      }
    }
    // Same null-or-empty fallback as in the panel restore methods.
    if (es.GetModeSetting().GetStringValue() == null || es.GetModeSetting().GetStringValue() == string.Empty)
    {
      es.GetModeSetting().SetStringValue(ResourceStringTable.GetString(-386578658));
    }
  }

  /// <summary>
  /// 設定の解決情報を復元する
  /// </summary>
  /// <param name="es"></param>
  /// <param name="ce"></param>
  private void RestoreResolver(ElementNode es, XElement ce)
  {
    // Only the first resolver element is read. The resolver item is named after that element and
    // is reused if es already holds one.
    XElement eleResolver = ce.Element(XName.Get(ResourceStringTable.GetString(-386580298), _Version));
    if (eleResolver != null)
    {
      ConfigResolver resolver = GetOrAddItem<ConfigResolver>(es, ResourceStringTable.GetString(-386580298));
      RestoreResolverEntries(es, resolver, eleResolver);
    }
  }

  /// <summary>
  /// Each entry element becomes a NameSetting under the resolver. Entries with the same name
  /// attribute merge into one setting, because GetOrAddItem returns the existing item, and later
  /// attributes overwrite earlier ones.
  /// </summary>
  private void RestoreResolverEntries(ElementNode es, ConfigResolver resolver, XElement ce)
  {
    IEnumerable<XElement> entries = ce.Elements(XName.Get(ResourceStringTable.GetString(-386580306), _Version));
    if (entries != null)
    {
      foreach (XElement entry in entries)
      {
        if (mLog.IsDebugEnabled && mIsDebug)
        {
          // The debug message reads the name attribute without a check, as RestoreNameSetting
          // does, so entries are expected to carry it.
          mLog.Debug(ResourceStringTable.GetString(-386580283) + entry.Attribute(ResourceStringTable.GetString(-386572628)).Value + ResourceStringTable.GetString(-386578790));
        }
        RestoreNameSetting(es, resolver, entry);
      }
    }
  }

  private void RestoreNameSetting(ElementNode es, ConfigResolver resolver, XElement ce)
  {
    // The name attribute is required; an entry without it throws a NullReferenceException here.
    string name = ce.Attribute(ResourceStringTable.GetString(-386572628)).Value;
    NameSetting setting = GetOrAddItem<NameSetting>(resolver, name);
    RestoreAttribute(setting, ce);
    RestoreDualText(es, setting, ce);
  }

  /// <summary>
  /// There is at most one dual text item per setting, fixed by the element name; the named
  /// operations are restored below it.
  /// </summary>
  private void RestoreDualText(ElementNode es, NameSetting setting, XElement ce)
  {
    XElement eleText = ce.Element(XName.Get(ResourceStringTable.GetString(-386580252), _Version));
    if (eleText != null)
    {
      DualTextField field = GetOrAddItem<DualTextField>(setting, ResourceStringTable.GetString(-386580252));
      RestoreAttribute(field, eleText);
      RestoreOperations(es, field, eleText);
    }
  }

  /// <summary>
  /// Each operation is keyed by its name attribute, which RestoreOperation reads without a null
  /// check.
  /// </summary>
  private void RestoreOperations(ElementNode es, DualTextField field, XElement ce)
  {
    IEnumerable<XElement> operations = ce.Elements(XName.Get(ResourceStringTable.GetString(-386580450), _Version));
    if (operations != null)
    {
      foreach (XElement operation in operations)
      {
        if (mLog.IsDebugEnabled && mIsDebug)
        {
          mLog.Debug(ResourceStringTable.GetString(-386580425) + operation.Attribute(ResourceStringTable.GetString(-386572628)).Value + ResourceStringTable.GetString(-386578790));
        }
        RestoreOperation(es, field, operation);
      }
    }
  }

  private void RestoreOperation(ElementNode es, DualTextField field, XElement ce)
  {
    string name = ce.Attribute(ResourceStringTable.GetString(-386572628)).Value;
    // As with name settings, two operations with the same name are restored into one item.
    NamedOperation operation = GetOrAddItem<NamedOperation>(field, name);
    RestoreAttribute(operation, ce);
    RestoreOperationBody(operation, ce);
  }

  private void RestoreOperationBody(NamedOperation operation, XElement ce)
  {
    XElement eleLayout = ce.Element(XName.Get(ResourceStringTable.GetString(-386580392), _Version));
    // A layout element with children takes precedence. An empty one counts as absent, and the
    // operation element's first child is used as its component instead.
    if (eleLayout != null && eleLayout.HasElements)
    {
      RestoreLayout(operation, eleLayout);
      return;
    }
    if (mLog.IsDebugEnabled && mIsDebug)
    {
      mLog.Debug(ResourceStringTable.GetString(-386580362) + operation.GetName() + ResourceStringTable.GetString(-386578790));
    }
    RestoreComponent(operation, ce);
  }

  private void RestoreLayout(NamedOperation operation, XElement ce)
  {
    // Attributes come first from the layout element and then from its attribute sub-element, so
    // for a name present in both, the sub-element wins. The blank record and the records follow.
    LayoutSettings layout = GetOrAddItem<LayoutSettings>(operation, ResourceStringTable.GetString(-386580392));
    RestoreAttribute(layout, ce);
    RestoreLayoutAttributes(layout, ce);
    RestoreLayoutChildren(layout, ce);
  }

  private void RestoreLayoutAttributes(LayoutSettings layout, XElement ce)
  {
    XElement eleAttr = ce.Element(XName.Get(ResourceStringTable.GetString(-386580078), _Version));
    if (eleAttr != null)
    {
      RestoreAttribute(layout, eleAttr);
    }
  }

  private void RestoreLayoutChildren(LayoutSettings layout, XElement ce)
  {
    RestoreBlankRecord(layout, ce);
    RestoreRecordCollection(layout, ce);
  }

  private void RestoreBlankRecord(LayoutSettings layout, XElement ce)
  {
    // A blank element is used only if it has children, and its first child becomes the component.
    XElement eleBlank = ce.Element(XName.Get(ResourceStringTable.GetString(-386580093), _Version));
    if (eleBlank != null && eleBlank.HasElements)
    {
      BlankRecord record = GetOrAddItem<BlankRecord>(layout, ResourceStringTable.GetString(-386580093));
      RestoreComponent(record, eleBlank);
    }
  }

  private void RestoreRecordCollection(LayoutSettings layout, XElement ce)
  {
    XElement eleRecords = ce.Element(XName.Get(ResourceStringTable.GetString(-386580040), _Version));
    if (eleRecords != null && eleRecords.HasElements)
    {
      // The records collection is found by name, or else created as ItemCollection(false) and
      // added to the layout. A second restore therefore appends to the same collection.
      ItemCollection records = null;
      DataField found = layout.FindItem(ResourceStringTable.GetString(-386580040));
      if (found == null)
      {
        records = new ItemCollection(false);
        records.SetName(ResourceStringTable.GetString(-386580040));
        layout.AddItem(records);
      }
      else
      {
        records = found as ItemCollection;
      }
      RestoreRecords(records, eleRecords);
    }
  }

  private void RestoreRecords(ItemCollection records, XElement ce)
  {
    // Each record element produces a new BlankRecord, appended in document order.
    IEnumerable<XElement> elements = ce.Elements(XName.Get(ResourceStringTable.GetString(-386580056), _Version));
    if (elements != null)
    {
      foreach (XElement element in elements)
      {
        if (mLog.IsDebugEnabled && mIsDebug)
        {
          XAttribute attrName = element.Attribute(ResourceStringTable.GetString(-386572628));
          if (attrName != null)
          {
            mLog.Debug(ResourceStringTable.GetString(-386580012) + attrName.Value + ResourceStringTable.GetString(-386578790));
          }
        }
        RestoreRecord(records, element);
      }
    }
  }

  private void RestoreRecord(ItemCollection records, XElement ce)
  {
    BlankRecord record = new BlankRecord();
    record.SetSettings(_Settings);
    RestoreAttribute(record, ce);
    // An unnamed record takes the collection's count from before it is added: three unnamed
    // records in an empty collection become 0, 1 and 2.
    if (record.GetName() == string.Empty)
    {
      record.SetName(records.GetCount().ToString());
    }
    // The record is filled completely before AddItem registers it.
    RestoreComponent(record, ce);
    records.AddItem(record);
  }

  /// <summary>
  /// 最初の子要素から部品を作成し登録する
  /// </summary>
  /// <param name="es"></param>
  /// <param name="ce"></param>
  private void RestoreComponent(LifecycleNode es, XElement ce)
  {
    // Only the first child element is used, and any further children are ignored. The factory
    // picks the component type from its local name; for a null result nothing is added.
    if (ce.HasElements)
    {
      XElement eleFirst = ce.Elements().First();
      if (eleFirst != null)
      {
        DomOperationDefaults component = ComponentFactory.Instance.CreateComponent(eleFirst.Name.LocalName);
        if (component != null)
        {
          component.SetSettings(_Settings);
          RestoreAttribute(component, eleFirst);
          // A component that gets no name from its attributes receives one fixed default name, so
          // two unnamed components under one parent share that name.
          if (component.GetName() == string.Empty)
          {
            component.SetName(ResourceStringTable.GetString(-386580024));
          }
          if (component is ViewSettings2)
          {
            // The title is set before AddItem, so the component is complete when it is registered.
            RestoreViewTitle(component as ViewSettings2, eleFirst);
          }
          es.AddItem(component);
          if (mLog.IsDebugEnabled && mIsDebug)
          {
            mLog.Debug(ResourceStringTable.GetString(-386579973) + es.GetName() + ResourceStringTable.GetString(-386578790));
          }
        }
      }
    }
  }

  private void RestoreViewTitle(ViewSettings2 view, XElement ce)
  {
    // XElement.Value joins all descendant text of the element; it is used only when no title came
    // from the attributes.
    if (view.TitleText() == string.Empty)
    {
      view.SetTitleText(ce.Value);
    }
  }

  /// <summary>
  /// 選択肢の一覧を復元する
  /// </summary>
  /// <param name="es"></param>
  /// <param name="ce"></param>
  private void RestoreChoices(LifecycleNode es, XElement ce)
  {
    // Choice elements are gathered from all list elements of this node. The collection is only
    // looked up, never created, so it must already exist on es when choices are present; with no
    // choice elements the loop does not run.
    IEnumerable<XElement> eleLists = ce.Elements(XName.Get(ResourceStringTable.GetString(-386580196), _Version));
    if (eleLists != null)
    {
      IEnumerable<XElement> eleChoices = eleLists.Elements(XName.Get(ResourceStringTable.GetString(-386580214), _Version));
      if (eleChoices != null)
      {
        ItemCollection choices = es.FindItem(ResourceStringTable.GetString(-386580196)) as ItemCollection;
        foreach (XElement eleChoice in eleChoices)
        {
          if (mLog.IsDebugEnabled && mIsDebug)
          {
            mLog.Debug(ResourceStringTable.GetString(-386580169) + eleChoice.Attribute(ResourceStringTable.GetString(-386572628)).Value + ResourceStringTable.GetString(-386578790));
          }
          RestoreChoice(choices, eleChoice);
        }
      }
    }
  }

  private void RestoreChoice(ItemCollection choices, XElement ce)
  {
    ChoiceSetting choice = new ChoiceSetting();
    choice.SetSettings(_Settings);
    RestoreAttribute(choice, ce);
    if (choice.GetName() == string.Empty)
    {
      // Unnamed choices are numbered by the collection's current count, like records.
      choice.SetName(choices.GetCount().ToString());
    }
    RestoreChoiceFields(choice, ce);
    choices.AddItem(choice);
  }

  private void RestoreChoiceFields(ItemCollection choice, XElement ce)
  {
    IEnumerable<XElement> elements = ce.Elements(XName.Get(ResourceStringTable.GetString(-386580180), _Version));
    if (elements != null)
    {
      foreach (XElement element in elements)
      {
        if (mLog.IsDebugEnabled && mIsDebug)
        {
          mLog.Debug(ResourceStringTable.GetString(-386580158) + element.Attribute(ResourceStringTable.GetString(-386572628)).Value + ResourceStringTable.GetString(-386578790));
        }
        // Each field needs both the name attribute and the value attribute; the value is wrapped
        // in a StringValue and added in document order.
        DataField field = new DataField(element.Attribute(ResourceStringTable.GetString(-386572628)).Value, new StringValue(element.Attribute(ResourceStringTable.GetString(-386576855)).Value));
        choice.AddItem(field);
      }
    }
  }

  /// <summary>
  /// データポイントと診断情報を復元する
  /// </summary>
  /// <param name="es"></param>
  /// <param name="ce"></param>
  private void RestoreDataPoints(ElementNode es, XElement ce)
  {
    XElement eleData = ce.Element(XName.Get(ResourceStringTable.GetString(-386578824), _Version));
    if (eleData != null)
    {
      // Only project controllers accept data points. Any other control logs a warning, and its
      // whole data block is skipped.
      if (!(es is IProjectController))
      {
        if (mLog.IsWarnEnabled)
        {
          mLog.Warn(ResourceStringTable.GetString(-386580097) + es.GetName() + ResourceStringTable.GetString(-386579809));
        }
        return;
      }
      // Diagnostics directly under the data element are registered first. Each point is then
      // updated, and its nested diagnostics are registered and linked to it.
      foreach (XElement diag in eleData.Elements(XName.Get(ResourceStringTable.GetString(-386578555), _Version)))
      {
        RestoreDiagnostic(es, diag);
      }
      foreach (XElement point in eleData.Elements(XName.Get(ResourceStringTable.GetString(-386578836), _Version)))
      {
        // All five attributes may be absent, but only the extra value gets a default. A missing or
        // malformed GUID attribute makes new Guid throw below.
        string first = GetValueByXmlAttr(point, ResourceStringTable.GetString(-386579205));
        string second = GetValueByXmlAttr(point, ResourceStringTable.GetString(-386579225));
        string name = GetValueByXmlAttr(point, ResourceStringTable.GetString(-386572628));
        string value = GetValueByXmlAttr(point, ResourceStringTable.GetString(-386578596));
        string extra = GetValueByXmlAttr(point, ResourceStringTable.GetString(-386579790));
        if (extra == null)
        {
          extra = string.Empty;
        }
        // The two GUIDs together form the point's key, which UpdateDataPoint and LinkDataPoints
        // both use.
        GuidPairKey key = new GuidPairKey(new Guid(first), new Guid(second));
        IProjectController controller = es as IProjectController;
        controller.UpdateDataPoint(key, name, value, extra);
        foreach (XElement diag in point.Elements(XName.Get(ResourceStringTable.GetString(-386578555), _Version)))
        {
          string type = GetValueByXmlAttr(diag, ResourceStringTable.GetString(-386578504));
          // Diagnostics without a type are skipped here, and so is the one excluded type that
          // RestoreDiagnostic also rejects.
          if (type != null && type != ResourceStringTable.GetString(-386579806))
          {
            // linked is null when the diagnostic lacks either GUID attribute, and LinkDataPoints
            // is still called with it.
            GuidPairKey linked = RestoreDiagnostic(es, diag);
            controller.LinkDataPoints(key, type, linked);
          }
        }
      }
    }
  }

  private GuidPairKey RestoreDiagnostic(ElementNode es, XElement ce)
  {
    GuidPairKey key = null;
    string first = GetValueByXmlAttr(ce, ResourceStringTable.GetString(-386579205));
    string second = GetValueByXmlAttr(ce, ResourceStringTable.GetString(-386579225));
    string type = GetValueByXmlAttr(ce, ResourceStringTable.GetString(-386578504));
    // The key stays null unless both GUIDs and a type other than the excluded one are present. In
    // that case a TimedValueItem built from default(DateTime) and the two GUIDs is registered
    // under the type, and its key is returned.
    if (first != null && second != null && type != null && type != ResourceStringTable.GetString(-386579806))
    {
      TimedValueItem item = new TimedValueItem(default(DateTime), new Guid(first), new Guid(second), null);
      key = item.GetKey();
      (es as IProjectController).AddRegistration(type, item);
    }
    return key;
  }

  /// <summary>
  /// 設定パネルの属性値を復元する
  /// </summary>
  /// <param name="es"></param>
  /// <param name="ce"></param>
  private void RestoreConfigurationPanel(ElementNode es, XElement ce)
  {
    XElement elePanel = ce.Element(XName.Get(ResourceStringTable.GetString(-386579755), _Version));
    if (elePanel != null)
    {
      // The panel item is reused if es already holds one under that name, and its attributes are
      // then applied.
      ConfigurationPanel panel = GetOrAddItem<ConfigurationPanel>(es, ResourceStringTable.GetString(-386579755));
      RestoreAttribute(panel, elePanel);
    }
  }

  private void RestoreNetwork(IServiceLocator es, XElement ce)
  {
    // This is shared by the document root and by container controls, both passed as
    // IServiceLocator.
    XElement eleNetwork = ce.Element(XName.Get(ResourceStringTable.GetString(-386579761), _Version));
    if (eleNetwork != null)
    {
      RestoreAttribute(es.GetThemeOptions(), eleNetwork);
      // After the attributes are applied, the item's name is reset to its fixed value, so a name
      // attribute in the file cannot rename it.
      if (es.GetThemeOptions().GetName() != ResourceStringTable.GetString(-386579739))
      {
        es.GetThemeOptions().SetName(ResourceStringTable.GetString(-386579739));
      }
    }
  }

  private void RestoreStorage(IServiceLocator es, XElement ce)
  {
    XElement eleStorage = ce.Element(XName.Get(ResourceStringTable.GetString(-386579944), _Version));
    if (eleStorage != null)
    {
      // Same pattern as RestoreNetwork: apply the attributes, then force the name to its fixed
      // value.
      RestoreAttribute(es.GetTextStyle(), eleStorage);
      if (es.GetTextStyle().GetName() != ResourceStringTable.GetString(-386579954))
      {
        es.GetTextStyle().SetName(ResourceStringTable.GetString(-386579954));
      }
    }
  }

  private void RestoreLogger(IServiceLocator es, XElement ce)
  {
    XElement eleLogger = ce.Element(XName.Get(ResourceStringTable.GetString(-386579932), _Version));
    if (eleLogger != null)
    {
      RestoreAttribute(es.GetReportSettings(), eleLogger);
      // The logger settings follow the same pattern. RestoreEsValues calls this only for
      // containers, never for the document root.
      if (es.GetReportSettings().GetName() != ResourceStringTable.GetString(-386500834))
      {
        es.GetReportSettings().SetName(ResourceStringTable.GetString(-386500834));
      }
    }
  }

  /// <summary>
  /// 子の要素を復元する
  /// </summary>
  /// <param name="es"></param>
  /// <param name="ce"></param>
  private void RestoreChildren(ElementNode es, XElement ce)
  {
    XElement eleChildren = ce.Element(XName.Get(ResourceStringTable.GetString(-386579887), _Version));
    if (eleChildren != null)
    {
      IEnumerable<XElement> children = eleChildren.Elements(XName.Get(ResourceStringTable.GetString(-386579875), _Version));
      // HasElements is checked on the children block itself; the loop then visits only the
      // elements that have the child name.
      if (children != null && eleChildren.HasElements)
      {
        foreach (XElement child in children)
        {
          RestoreChild(es, child);
        }
      }
    }
  }

  private void RestoreChild(ElementNode es, XElement ce)
  {
    ContainerNode container = es as ContainerNode;
    // A child without a name attribute is named by the container's current child count as text,
    // for example 2 when GetChildCount returns 2.
    string name = string.Empty;
    XAttribute attrName = ce.Attribute(ResourceStringTable.GetString(-386572628));
    if (attrName != null)
    {
      name = attrName.Value;
    }
    else
    {
      name = container.GetChildCount().ToString();
    }
    bool attached = false;
    if (ce.HasElements)
    {
      XElement eleFirst = ce.Elements().First();
      if (eleFirst != null)
      {
        // This is the recursion point: the first element inside the slot is restored like any
        // control, including its own children. Unlike top-level controls, it gets no
        // LoadAttributes call here.
        ElementNode child = RestoreControl(eleFirst);
        if (child != null)
        {
          container.AttachChild(child, name);
          attached = true;
        }
      }
    }
    // When the slot is empty or the factory does not know the element, a placeholder keeps the
    // name so the slot is not lost.
    if (!attached)
    {
      container.AddPlaceholder(name);
    }
  }

  /// <summary>
  /// 属性値を返す。属性がなければnull
  /// </summary>
  /// <param name="e"></param>
  /// <param name="attribute"></param>
  /// <returns></returns>
  private string GetValueByXmlAttr(XElement e, string attribute)
  {
    // This separates absence from emptiness: a missing attribute gives null, while an attribute
    // written as empty gives an empty string.
    string value = null;
    XAttribute attr = e.Attribute(attribute);
    if (attr != null)
    {
      value = attr.Value;
    }
    return value;
  }

  /// <summary>
  /// 登録済みの項目をTとして取得する。なければ作成して登録する
  /// </summary>
  /// <typeparam name="T"></typeparam>
  /// <param name="es"></param>
  /// <param name="name"></param>
  /// <returns></returns>
  private T GetOrAddItem<T>(LifecycleNode es, string name) where T : LifecycleNode, new()
  {
    if (mLog.IsDebugEnabled && mIsDebug)
    {
      mLog.Debug(ResourceStringTable.GetString(-386579896) + name + ResourceStringTable.GetString(-386579862) + typeof(T).ToString() + ResourceStringTable.GetString(-386579555) + es.GetName() + ResourceStringTable.GetString(-386578790));
    }
    T item;
    item = default(T);

    // The lookup is by name on es. The first call creates, names, configures and registers a new
    // T, and later calls with the same name return that same item.
    DataField found = es.FindItem(name);
    if (found == null)
    {
      item = new T();
      item.SetName(name);
      item.SetSettings(_Settings);
      es.AddItem(item);
    }
    else
    {
      item = found as T;
      // An existing item without settings is only logged as an error and is still returned.
      if (item.GetSettings() == null)
      {
        mLog.Error(ResourceStringTable.GetString(-386579575) + item.GetName() + ResourceStringTable.GetString(-386579525));
      }
    }
    return item;
  }

}
