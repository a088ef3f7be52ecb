using ESFCFP1SCENEOBJLib;
using ESFCPROJECTOBJECTSLib;
using log4net;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GaldaVio.SystemGlue.ComGlue
{
    public class StoreSceneObject
    {
        private const uint SceneObjStoreKind = 3;

        private static readonly ILog log = LogManager.GetLogger(typeof(StoreSceneObject));

        internal static IDictionary<string, object> GetSceneData(ISeltetecALogProjectCtlr projCtlr, Guid sceneObjectId)
        {
            IDictionary<string, object> sceneItems = null;

            // Get the scene object and read its CH ref table.
            ISeltetecALogProjectObjStore esfa_objStore = (ISeltetecALogProjectObjStore)projCtlr;
            if (esfa_objStore != null)
            {
                IPersistStreamInit pPersistTarg = null;
                pPersistTarg = esfa_objStore.SeltetecObjStoreLoad(SceneObjStoreKind, sceneObjectId, 0);
                if (pPersistTarg != null)
                {
                    IESFB_FP1SCENE pFP1Scene = (IESFB_FP1SCENE)pPersistTarg;

                    ESFB_FP1SCENE_CHRef[] pChrefs = GetCrossReferences(pFP1Scene);

                    sceneItems = GetSceneItems(pChrefs);

                    Guid gidDomSend, gidItemSend;
                    UInt32 wChannelSend = 0;
                    pFP1Scene.SeltetecGetSendDP(out gidDomSend, out gidItemSend, out wChannelSend);
                    sceneItems.Add("SceneValueUshsRef", new GuidPairKey(gidDomSend, gidItemSend));
                }
            }

            return sceneItems;
        }

        internal static void SetSceneData(ESFCPROJECTOBJECTSLib.ISeltetecALogProjectCtlr projCtlr, Guid sceneObjectId, IDictionary<string, object> sceneItems)
        {
            // Get the scene object and update its CH ref table.
            ISeltetecALogProjectObjStore esfa_objStore = (ISeltetecALogProjectObjStore)projCtlr;
            if (esfa_objStore != null)
            {
                IPersistStreamInit pPersistTarg = null;
                pPersistTarg = esfa_objStore.SeltetecObjStoreLoad(SceneObjStoreKind, sceneObjectId, 0);
                if (pPersistTarg != null)
                {
                    IESFB_FP1SCENE pFP1Scene = (IESFB_FP1SCENE)pPersistTarg;

                    ESFB_FP1SCENE_CHRef[] pChrefs = GetCrossReferences(pFP1Scene);

                    foreach (IDictionary<string, object> sceneItem in sceneItems["SceneItems"] as System.Collections.IEnumerable)
                    {
                        Guid domain = new Guid(sceneItem["Domain"] as string);
                        Guid item = new Guid(sceneItem["Item"] as string);

                        for (int i = 0; i < pChrefs.Length; i++)
                        {
                            if (pChrefs[i].gidDom == domain && pChrefs[i].gidItem == item)
                            {
                                object sceneValue;

                                if (sceneItem.TryGetValue("SceneValue", out sceneValue))
                                {
                                    pChrefs[i].varSceneValue = Convert.ToDouble(sceneValue);
                                }

                                pChrefs[i].wChEnable = Convert.ToUInt16(sceneItem["Enable"]);
                                break;
                            }
                        }
                    }

                    pFP1Scene.SeltetecSetCHRefTable((uint)pChrefs.Length, pChrefs);
                    esfa_objStore.SeltetecObjStoreSave(SceneObjStoreKind, sceneObjectId, 0, pPersistTarg);
                }
            }
        }

        private static ESFB_FP1SCENE_CHRef[] GetCrossReferences(IESFB_FP1SCENE pFP1scene)
        {
            uint uVarCount = pFP1scene.SeltetecGetCHRefCount();
            ESFB_FP1SCENE_CHRef[] chRef = new ESFB_FP1SCENE_CHRef[uVarCount];
            pFP1scene.SeltetecGetCHRefTable(uVarCount, chRef);
            return chRef;
        }

        private static void CalcMinMax(double dMin, double dMax, ref double new_min, ref double new_max)
        {
            bool bMinDef = true;
            bool bMaxDef = true;
            new_min = 0.0;
            new_max = 100.0;
            if (dMin > 0.0 && dMin < Math.Pow(10.0, -300)) //label without content
            {
                bMinDef = false;
            }
            else
            {
                new_min = dMin;
            }
            if (dMax == double.MaxValue)
            { //label without content or the maximun is reached.
                bMaxDef = false;
            }
            else
            {
                new_max = dMax;
            }
            if (bMinDef && bMaxDef)
            {  //both defined
                if (dMin > dMax)
                {
                    new_max = dMin;
                    new_min = dMax;
                }
                else if (dMin == dMax)
                {
                    new_max = new_min + 100.0;
                }
            }
            else if (bMinDef && !bMaxDef)
            {
                new_max = new_min + 100.0;
            }
            else if (!bMinDef && bMaxDef)
            {
                new_min = new_max - 100.0;
            }
        }

        private static IDictionary<string, object> GetSceneItems(ESFB_FP1SCENE_CHRef[] pChrefs)
        {
            IDictionary<string, object> returnObject;
            IList<IDictionary<string, object>> sceneItemList = new List<IDictionary<string, object>>();

            foreach (ESFB_FP1SCENE_CHRef chref in pChrefs)
            {
                Dictionary<string, object> sceneItem = new Dictionary<string, object>();

                sceneItem.Add("Domain", chref.gidDom);
                sceneItem.Add("Item", chref.gidItem);
                sceneItem.Add("DomainRedundancy", chref.gidDomRM);
                sceneItem.Add("ItemRedundancy", chref.gidItemRM);
                sceneItem.Add("Channel", chref.wChannel);

                if (chref.bstrAltName == null || chref.bstrAltName == string.Empty)
                {
                    sceneItem.Add("Name", chref.bstrName);
                }
                else
                {
                    sceneItem.Add("Name", chref.bstrAltName);
                }

                bool discrete = (chref.wReserve2 & 0x00000001) == 1;
                sceneItem.Add("Discrete", discrete);
                sceneItem.Add("Description", chref.bstrDescr);

                if (chref.wDpType == 1)
                {
                    sceneItem.Add("ValueType", "Enumerated");
                    sceneItem.Add("Precision", 0);
                    sceneItem.Add("StateZeroText", chref.bstrUnit0);
                    sceneItem.Add("StateOneText", chref.bstrUnit1);
                }
                else
                {
                    double dMinOut = 0.0;
                    double dMaxOut = 100.0;
                    sceneItem.Add("ValueType", "Value");
                    if (!discrete)
                    {
                        // Set default max and minimum values depending on labels
                        CalcMinMax(Convert.ToDouble(chref.varMinValue), Convert.ToDouble(chref.varMaxValue), ref dMinOut, ref dMaxOut);
                        sceneItem.Add("MinValue", dMinOut);
                        sceneItem.Add("MaxValue", dMaxOut);
                    }
                    else
                    {
                        sceneItem.Add("MinValue", 1);
                        sceneItem.Add("MaxValue", 4);
                    }
                    sceneItem.Add("Precision", chref.wPrecision);
                    sceneItem.Add("ValueUnit", chref.bstrUnit);
                }

                if (chref.wChEnable == 0)
                {
                    sceneItem.Add("Enable", false);
                }
                else
                {
                    sceneItem.Add("Enable", true);
                }


                sceneItem.Add("SceneValue", chref.varSceneValue);

                sceneItemList.Add(sceneItem);
            }

            returnObject = new Dictionary<string, object>();
            returnObject.Add("SceneItems", sceneItemList);

            return returnObject;
        }
    }
}
