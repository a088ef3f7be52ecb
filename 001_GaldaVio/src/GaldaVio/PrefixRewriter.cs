using System;
using System.Collections.Generic;
using log4net;

internal sealed class PrefixRewriter : IDeviceCommandSink
{
    private static readonly ILog LOG = LogManager.GetLogger(typeof(PrefixRewriter));

    private List<PrefixMapping> _nameQueue;

    private String _copyPattern = String.Empty;

    private DomDocument _document;

    internal PrefixRewriter(DomDocument document)
    {
        this._nameQueue = new List<PrefixMapping>();
        this._document = document;
    }

    public void Visit(DomDocument document, Boolean enter, int stage)
    {
        if (enter)
        {
            // 名称の差しかえ(ループする事により再帰的に名称の修正を行う)
            this.GameObjectRename(document, stage);
            // 次のステージで再度実行
            if (stage + 1 < 2)
            {
                this.Visit(document, true, stage + 1);
                return;
            }
            this._nameQueue.Clear();
        }
    }

    public void VisitElement(ElementNode element, Boolean enter, int stage)
    {
        this.DispatchElement(element, stage);
    }

    private void GameObjectRename(DomDocument document, int stage)
    {
        document.VisitChildren(this, stage);
    }

    private void DispatchElement(ElementNode element, int stage)
    {
        switch (stage)
        {
            case 0:
            {
                if (element is ContainerNode)
                {
                    // ゲームオブジェクトの場合演算子の登録を実行
                    this.RegisterOperators((ContainerNode)element);
                }
                break;
            }
            case 1:
            {
                // プロパティの場合リネームを実行
                if (element is ViewBase)
                {
                    this.RenameKeys((ViewBase)element);
                }
                break;
            }
            case 10:
            {
                // アニメーションプロパティの場合登録を実行
                if (element is ViewBase)
                {
                    this.AddCopyKeys((ViewBase)element);
                }
                break;
            }
        }
    }

    /// <summary>
    /// 演算子登録リネーム
    /// </summary>
    /// <param name="container">
    /// 編集済みゲームオブジェクト
    /// </param>
    private void RegisterOperators(ContainerNode container)
    {
        List<ElementNode> keyList = new List<ElementNode>();

        // ゲームオブジェクト配下の要素をリストに格納
        for (int i = 0; i < container.GetChildCount(); i++)
        {
            keyList.Add(container.GetChildAt(i));
        }

        for (int i = 0; i < keyList.Count; i++)
        {
            if (keyList[i] is ViewSettings)
            {
                // 演算子の場合登録処理を行う
                if (((ViewSettings)keyList[i]).GetRole().Equals(ResourceStringTable.GetString(-386566079)))
                {
                    // 演算子処理実施
                    this.RegisterOperator((ViewSettings)keyList[i], i, container);
                }
            }
        }

        keyList.Clear();
    }

    /// <summary>
    /// 演算子登録
    /// </summary>
    /// <param name="operatorView">
    /// 演算子情報
    /// </param>
    /// <param name="index">
    /// 演算子位置番号
    /// </param>
    /// <param name="container">
    /// ゲームオブジェクト情報
    /// </param>
    private void RegisterOperator(ViewSettings operatorView, int index, ContainerNode container)
    {
        List<ElementNode> keyList = new List<ElementNode>();
        this._copyPattern = container.GetId();
        // set the vars to store strings in to derive parent and children objects
        this._nameQueue.Add(new PrefixMapping(operatorView.GetId(), container.GetId()));
        // 演算子直下の情報を取得
        int count;
        for (count = 0; count < operatorView.GetChildCount(); count++)
        {
            keyList.Add(operatorView.GetChildAt(count));
        }

        // ゲームオブジェクト、プロパティ移動
        container.RemoveChildAt(index);
        operatorView.Clear();

        this.AniDataRename(keyList);

        for (count = keyList.Count; count > 0; count--)
        {
            // まず同じ名前のパスは無いかチェック
            string path = this._copyPattern + ResourceStringTable.GetString(-386566098) + keyList[count - 1].GetId();
            // 同じ名前のパスがあれば一意な値であろうパス名になるまでサフィックスを付けて探す
            string suffix = String.Empty;
            while (this._document.FindElement(path + suffix) != null)
            {
                suffix += ResourceStringTable.GetString(-386566030);
            }
            ElementNode element = keyList[count - 1];
            element.SetName(element.GetName() + suffix);

            container.InsertChild(keyList[count - 1], keyList[count - 1].GetName(), index);
        }

        keyList.Clear();
    }

    /// <summary>
    /// 要素のリネーム
    /// </summary>
    /// <param name="elements">
    /// 要素のリスト
    /// </param>
    private void AniDataRename(List<ElementNode> elements)
    {
        foreach (ElementNode element in elements)
        {
            element.AcceptVisitor(this, 10);
        }
    }

    /// <summary>
    /// アニメーションプロパティ登録
    /// </summary>
    /// <param name="view">
    /// プロパティ情報
    /// </param>
    private void AddCopyKeys(ViewBase view)
    {
        for (int count = 0; count < view.GetChoices().GetCount(); count++)
        {
            ChoiceSetting keyData = view.GetChoices()[count] as ChoiceSetting;

            if (keyData.GetSelectedIndex() == 0
                && keyData.FindItem(ResourceStringTable.GetString(-386566022)).GetStringValue() == ResourceStringTable.GetString(-386566039)
                && keyData.FindItem(ResourceStringTable.GetString(-386565735)).GetStringValue().StartsWith(this._copyPattern))
            {
                ChoiceSetting copyKey = new ChoiceSetting();
                copyKey.SetSettings(view.GetSettings());
                copyKey.SetSelectedIndex(2);
                copyKey.SetItem(ResourceStringTable.GetString(-386565754),
                    new DataField(ResourceStringTable.GetString(-386565735), new StringValue(this._copyPattern)));
                (view.FindItem(ResourceStringTable.GetString(-386580196)) as ItemCollection).AddItem(copyKey);
            }
        }
    }

    /// <summary>
    /// プロパティ登録リネーム
    /// </summary>
    /// <param name="view">
    /// プロパティ情報
    /// </param>
    private void RenameKeys(ViewBase view)
    {
        for (int count = 0; count < view.GetChoices().GetCount(); count++)
        {
            ChoiceSetting keyData = view.GetChoices()[count] as ChoiceSetting;
            if (keyData.GetSelectedIndex() == 0)
            {
                string target = keyData.FindItem(ResourceStringTable.GetString(-386565735)).GetStringValue();

                string renamed = this.ConvertName(target);
                keyData.FindItem(ResourceStringTable.GetString(-386565735)).SetStringValue(renamed);
            }
        }
    }

    /// <summary>
    /// 文字列の名前変換
    /// </summary>
    /// <param name="beforeStr">
    /// 変換前文字列
    /// </param>
    /// <returns>
    /// 変換後文字列
    /// </returns>
    private string ConvertName(string beforeStr)
    {
        String longestStr = String.Empty;

        String convertStr = String.Empty;

        foreach (PrefixMapping nameData in this._nameQueue)
        {
            if (beforeStr.StartsWith(nameData.OldPrefix))
            {
                if (longestStr == String.Empty)
                {
                    longestStr = nameData.OldPrefix;
                    convertStr = nameData.NewPrefix;
                }
                else
                {
                    // 親が入れ替わる場合は、より長い親で変換
                    if (nameData.OldPrefix.StartsWith(longestStr))
                    {
                        longestStr = nameData.OldPrefix;
                        convertStr = nameData.NewPrefix;
                    }
                }
            }
        }

        return convertStr + beforeStr.Substring(longestStr.Length);
    }

    /// <summary>
    /// 親となるObject名と変換後のObject名を保持する
    /// </summary>
    private sealed class PrefixMapping
    {
        /// <summary>
        /// 親となるObject名
        /// </summary>
        internal string OldPrefix;

        /// <summary>
        /// 変換後のObject名
        /// </summary>
        internal string NewPrefix;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="oldPrefix">
        /// 親となるObject名
        /// </param>
        /// <param name="newPrefix">
        /// 変換後のObject名
        /// </param>
        internal PrefixMapping(string oldPrefix, string newPrefix)
        {
            this.OldPrefix = oldPrefix;
            this.NewPrefix = newPrefix;
        }
    }
}
