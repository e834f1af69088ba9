/*
 * Finds static properties and methods marked with CheatAttribute in the assemblies a subclass
 * supplies, keeps those whose types it can handle, and offers them to an IDisplayCheat screen and
 * to keyboard shortcuts. A scan runs at most once through FetchCheatsProject. GetAttributes
 * collects cheats and validation members, two validity checks drop unsupported entries and bind
 * keys, and LinkMethodValidation attaches each validation to its cheat. Update polls the shortcut
 * table each frame, while ShowCheats instantiates the screen prefab with the cheats whose
 * validation currently returns true. Both paths need the scan first, which Start runs only when
 * m_ShortCutOnStart is set.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using BelmeZa.Extension.Dotnet;
using BelmeZa.CommonInterface.Common;
using ObreVik;
using UnityEngine;
using UnityEngine.UI;
using Assembly = System.Reflection.Assembly;

namespace BelmeZa
{
    public abstract class AbstractCheatManager : MonoSingleton<AbstractCheatManager>
    {
        #region MethodCheat
        /// <summary>
        /// Holds one cheat as reflected members: m_Set is the method to run or the property setter,
        /// m_Get is the property getter (null for a method cheat), and m_Validation is an optional
        /// static parameterless bool method that gates it. Validation entries reuse the same shape,
        /// storing their bool method in m_Set or their getter in m_Get.
        /// </summary>
        public class MethodCheat
        {
            public CheatAttribute m_Cheat;

            public MethodInfo m_Set;
            public MethodInfo m_Get;
            public MethodInfo m_Validation;

            /// <summary>
            /// Argument slots, one per method parameter, or a single slot for a property value;
            /// they start null.
            /// </summary>
            public object[] m_ParameterValue;

            public bool IsPropertyCheat
            {
                get { return m_Get != null; }
            }

            public bool HasValidation
            {
                get { return m_Validation != null; }
            }

            public MethodCheat(CheatAttribute aCheat, MethodInfo aMethod, MethodInfo aMethodValidation = null)
            {
                m_Cheat = aCheat;
                int curParamLength = aMethod.GetParameters().Length;
                m_ParameterValue = new object[curParamLength];
                for (int i = 0; i < curParamLength; i++)
                {
                    m_ParameterValue[i] = null;
                }
                m_Set = aMethod;
                m_Get = null;
                m_Validation = aMethodValidation;
            }

            /// <summary>
            /// GetSetMethod and GetGetMethod without arguments return only public accessors, so a
            /// non-public one is left null here.
            /// </summary>
            public MethodCheat(CheatAttribute aCheat, PropertyInfo aProperty, MethodInfo aMethodValidation = null)
            {
                m_Cheat = aCheat;
                m_ParameterValue = new object[1];
                m_Set = aProperty.GetSetMethod();
                m_Get = aProperty.GetGetMethod();
                m_Validation = aMethodValidation;
            }

            /// <summary>
            /// Stores the given array reference itself, so a copy made this way shares its argument
            /// values with the entry it was made from.
            /// </summary>
            public MethodCheat(CheatAttribute aCheat, MethodInfo aSet, MethodInfo aGet, object[] aParameterValues, MethodInfo aMethodValidation = null)
            {
                m_Cheat = aCheat;
                m_ParameterValue = aParameterValues;
                m_Set = aSet;
                m_Get = aGet;
                m_Validation = aMethodValidation;
            }

            public void AddValidation(MethodInfo aMethodValidation)
            {
                m_Validation = aMethodValidation;
            }
        }
        #endregion

        protected static ILogger m_Debug = null;

        #region Members
        public KeyCode m_FirstKey = KeyCode.LeftShift;
        public KeyCode m_SecondKey = KeyCode.A;

        public GameObject m_Screen;

        public bool m_ShortCutOnStart;

        /// <summary>
        /// Cheats that passed scanning, in scan order; the validity checks remove entries from it
        /// in place.
        /// </summary>
        readonly List<MethodCheat> m_CheatsMethodAttributs = new List<MethodCheat>();
        /// <summary>
        /// Validation members waiting to be linked; LinkMethodValidation empties it at the end of a
        /// scan.
        /// </summary>
        readonly List<MethodCheat> m_CheatsMethodValidation = new List<MethodCheat>();
        /// <summary>
        /// Maps a key to the same MethodCheat object held in m_CheatsMethodAttributs, so a
        /// validation linked after binding is seen by the shortcut as well.
        /// </summary>
        readonly Dictionary<KeyCode, MethodCheat> m_KeyMethods = new Dictionary<KeyCode, MethodCheat>();

        bool m_CheatsSearched;

        /// <summary>
        /// Latched shortcut key; while set, no other shortcut fires until the latch is cleared.
        /// </summary>
        KeyCode m_KeyPressed = KeyCode.None;
        protected IDisplayCheat m_Display;

        protected GameObject m_ScreenInstantiate;
         
        /// <summary>
        /// Exact types allowed for cheat parameters and property values; ParameterIsTypeOf compares
        /// by equality, so double, enums and derived types are rejected.
        /// </summary>
        protected static readonly List<Type> m_TypesSupported = new List<Type>
        {
            typeof (Int16),
            typeof (UInt16),
            typeof (Int32),
            typeof (UInt32),
            typeof (Int64),
            typeof (UInt64),
            typeof (float),
            typeof (string),
            typeof (bool)
        };
        #endregion

        #region Methods and Function of Cheat
        protected static ILogger MyDebug
        {
            get { return m_Debug; }
            set { m_Debug = value; }
        }

        protected bool CheatsSearched
        {
            get { return m_CheatsSearched; }
            set { m_CheatsSearched = value; }
        }

        /// <summary>
        /// Rebuilt on every read, invoking each validation method at that moment, so the screen
        /// only receives cheats that are currently allowed.
        /// </summary>
        protected List<MethodCheat> MethodsDisplay
        {
            get { return FilterMethodDisplay(m_CheatsMethodAttributs); }
        }

        protected abstract List<Assembly> Assemblies { get; }

        /// <summary>
        /// Setting true runs the scan if it has not run yet, which is what fills the shortcut
        /// table; setting false only stores the flag.
        /// </summary>
        public bool InitShortCut
        {
            set
            {
                m_ShortCutOnStart = value;
                if (m_ShortCutOnStart)
                    FetchCheatsProject(!m_CheatsSearched);
            }
        }

        protected override void Init()
        {
            MyDebug = new LoggerUnity();
        }

        protected virtual void Start()
        {
            // Passes the inspector value through the setter so shortcuts work before the screen is
            // ever opened.
            InitShortCut = m_ShortCutOnStart;
        }

        protected virtual void Update()
        {
            CheckKeyInput();
        }

        /// <summary>
        /// Fires a shortcut when both modifier keys are held and a bound key goes down this frame.
        /// For each bound key, the latch is cleared when the latched key is released or a different
        /// bound key is held, and a key is skipped while anything is latched. Example: holding
        /// LeftShift and A, pressing F1 latches F1 and runs its cheat once; releasing F1 clears the
        /// latch.
        /// </summary>
        void CheckKeyInput()
        {
            if (m_KeyMethods.Count <= 0 || m_FirstKey == KeyCode.None || m_SecondKey == KeyCode.None)
                return;
             
            foreach (KeyCode curKey in m_KeyMethods.Keys)
            {
                if (m_KeyPressed != curKey && Input.GetKey(curKey) || (m_KeyPressed == curKey && !Input.GetKey(curKey)))
                    m_KeyPressed = KeyCode.None;

                if (m_KeyPressed != KeyCode.None ||
                    !Input.GetKey(m_FirstKey) || !Input.GetKey(m_SecondKey)  || !Input.GetKeyDown(curKey))
                    continue;

                m_KeyPressed = curKey;
                // Both the gate and the cheat are invoked as static methods with no arguments;
                // only parameterless methods are ever added to m_KeyMethods.
                if (m_KeyMethods[curKey].m_Validation == null || (bool)m_KeyMethods[curKey].m_Validation.Invoke(null, null))
                    m_KeyMethods[curKey].m_Set.Invoke(null, null);
            }
        }

        public virtual void ShowCheats()
        {
            // Scans only on the first call; later calls just show the screen.
            FetchCheatsProject(!CheatsSearched);

            ShowCheatsScreen();
        }

        protected virtual void ShowCheatsScreen()
        {
            // Does nothing without a prefab or while an instance already exists.
            if (m_Screen == null || m_ScreenInstantiate != null)
                return;
            m_ScreenInstantiate = Instantiate(m_Screen);
            // GetComponent looks only at the instantiated root object, so the display component
            // must sit there.
            m_Display = (IDisplayCheat)m_ScreenInstantiate.GetComponent(typeof(IDisplayCheat));
            if (m_Display != null)
            {
                m_Display.SetContent(MethodsDisplay);
                m_Display.ShowContent();
            }
            else
                MyDebug.Error("Add a script that implements IDisplayCheat on your screen");
        }

        public virtual void HideCheats()
        {
            // Acts only when a display was found; a null m_Display is also what ToggleCheat reads
            // as hidden.
            if (m_Display != null)
            {
                m_Display.HideContent();
                m_Display = null;
                Destroy(m_ScreenInstantiate);
            }
        }

        public virtual void ToggleCheat()
        {
            if (m_Display != null)
                HideCheats();
            else
                ShowCheats();
        }

        /// <summary>
        /// With aSearchAttribut false only the shortcut-key warning runs. Otherwise the steps keep
        /// this order: collect, drop invalid properties, drop invalid methods and bind keys, then
        /// link validations, so validations attach only to cheats that survived the checks.
        /// </summary>
        protected void FetchCheatsProject(bool aSearchAttribut)
        {
            if (m_FirstKey == KeyCode.None || m_SecondKey == KeyCode.None)
                m_Debug.Warn("[CheatManager] Short cut is disable because first and second key define on cheatManager prefab should set with a value different of NONE");
            if (!aSearchAttribut)
                return;

            GetAttributes(Assemblies, m_CheatsMethodAttributs, m_CheatsMethodValidation);
            CheckPropertiesValidity(m_CheatsMethodAttributs);
            CheckMethodsValidity(m_CheatsMethodAttributs, m_KeyMethods);
            LinkMethodValidation(m_CheatsMethodAttributs, m_CheatsMethodValidation);

            CheatsSearched = true; 
        }

        #region LinkMethodValidation
         /// <summary>
         /// Matches each validation to the first cheat with the same Category and Title and drops
         /// it when none matches. A property validation supplies its getter, a method validation
         /// its bool method; when several match one cheat, the last one processed wins because
         /// AddValidation overwrites.
         /// </summary>
         void LinkMethodValidation(List<MethodCheat> aCheatsMethod, List<MethodCheat> aCheatsMethodValidation)
        {
            int indexValidation;
            foreach (MethodCheat curValidation in aCheatsMethodValidation)
            {
                indexValidation = aCheatsMethod.FindIndex(x => curValidation.m_Cheat.Category == x.m_Cheat.Category && curValidation.m_Cheat.Title == x.m_Cheat.Title);
                if (indexValidation >= 0)
                    aCheatsMethod[indexValidation].AddValidation(curValidation.IsPropertyCheat ? curValidation.m_Get : curValidation.m_Set);
            }
            aCheatsMethodValidation.Clear();
        }
        #endregion

        #region GetAttributes
        /// <summary>
        /// Clears the cheat list but not the validation list, then visits every type in each
        /// assembly; a type that failed to load only produces a warning.
        /// </summary>
        static void GetAttributes(List<Assembly> aAssemblies, List<MethodCheat> aCheatsMethod, List<MethodCheat> aCheatsMethodValidation)
            {
                aCheatsMethod.Clear();
                foreach (var curAssembly in aAssemblies)
                {
                    ReflectionUtil.IterateTypes(curAssembly, delegate(Assembly aTypeAssembly, Type aType, Exception aLoaderException)
                    {
                        if (aType != null)
                        {
                            GetProperties(aType, aCheatsMethod, aCheatsMethodValidation);
                            GetMethodes(aType, aCheatsMethod, aCheatsMethodValidation);
                        }
                        else if (aLoaderException != null)
                        {
                            MyDebug.Warn("Assembly : " + aTypeAssembly.FullName + " can't include a type in search of cheat attributs. Error: " + aLoaderException.Message);
                        }
                    });
                }
            }

        /// <summary>
        /// Each CheatAttribute on a static property is handled separately, so one property can
        /// become several cheats. A normal cheat needs both a public getter and setter; a
        /// validation needs a bool property with a getter.
        /// </summary>
        static void GetProperties(Type aType, List<MethodCheat> aCheatsMethod, List<MethodCheat> aCheatsMethodValidation)
        {
            PropertyInfo[] properties = aType.GetStaticPropertiesExt();
            foreach (PropertyInfo curProperty in properties)
            {
                CheatAttribute[] cheatAttributes = (CheatAttribute[])curProperty.GetCustomAttributesExt<CheatAttribute>(true);
                foreach (CheatAttribute curAttribut in cheatAttributes)
                {
                    if (!curAttribut.Validation)
                    {
                        if (curProperty.GetGetMethod() == null || curProperty.GetSetMethod() == null)
                            m_Debug.Warn(string.Format("Property [ {0} ] invalid for cheat, you must define get and set method.", curProperty.Name));
                        else
                            aCheatsMethod.Add(new MethodCheat(curAttribut, curProperty));
                    }
                    else if (curProperty.PropertyType == typeof(bool) && curProperty.GetGetMethod() != null)
                        aCheatsMethodValidation.Add(new MethodCheat(curAttribut, curProperty));
                    else
                        m_Debug.Warn(string.Format("Property [ {0} ] can't have argument isValidation -> true, only methode can be use for validate an attribut.", curProperty.Name));
                }
            }
        }

        /// <summary>
        /// Every attributed static method becomes a cheat whatever its parameters, which
        /// CheckMethodsValidity checks later; a validation method must return bool and take no
        /// parameters.
        /// </summary>
        static void GetMethodes(Type aType, List<MethodCheat> aCheatsMethod, List<MethodCheat> aCheatsMethodValidation)
        {
            MethodInfo[] methodes = aType.GetStaticMethodsExt();
            foreach (MethodInfo curMethode in methodes)
            {
                CheatAttribute[] cheatAttributes = (CheatAttribute[])curMethode.GetCustomAttributesExt<CheatAttribute>(true);
                foreach (CheatAttribute curAttribut in cheatAttributes)
                {
                    if (!curAttribut.Validation)
                        aCheatsMethod.Add(new MethodCheat(curAttribut, curMethode));
                    else if (curMethode.ReturnType == typeof(bool) && curMethode.GetParameters().Length == 0)
                        aCheatsMethodValidation.Add(new MethodCheat(curAttribut, curMethode));
                    else
                        m_Debug.Warn(string.Format("Method validation [ {0} ] must return a boolen and not contain param.", curMethode.Name));
                }
            }
        }
        #endregion

        #region CheckProperties and Methodes Validity
        /// <summary>
        /// Leaves method cheats alone and removes property cheats whose value type fails
        /// PropertyCheatValidity.
        /// </summary>
        void CheckPropertiesValidity(List<MethodCheat> aProperties)
        {
            // Reverse for loop to permit the removing object while we iterate on the list.
            for (int i = aProperties.Count - 1; i >= 0; i--)
            {
                var curProperty = aProperties[i];
                if (curProperty.IsPropertyCheat && !PropertyCheatValidity(curProperty))
                    aProperties.RemoveAt(i);
            }
        }

         /// <summary>
         /// Checks the getter's return type against m_TypesSupported; overriding it widens what a
         /// property cheat may hold.
         /// </summary>
         protected virtual bool PropertyCheatValidity(MethodCheat aPropertyCheat)
         { 
             var curMethodInfo = aPropertyCheat.m_Get;
             if (ParameterIsTypeOf(curMethodInfo.ReturnType)) return true; 
             
	          m_Debug.Warn(curMethodInfo.Name + " has type invalid " + curMethodInfo.ReturnType + ", int, float or string can be supported"); 
              	return false;  
         }

        /// <summary>
        /// Returns new MethodCheat objects for the allowed entries, sharing their argument arrays;
        /// the stored list is not changed.
        /// </summary>
        List<MethodCheat> FilterMethodDisplay (List<MethodCheat> aMethodCheat)
        {
            var curList = new List<MethodCheat>(aMethodCheat.Count);
            foreach (MethodCheat curMethodCheat in aMethodCheat)
            {
                if (curMethodCheat.m_Validation == null || (bool) curMethodCheat.m_Validation.Invoke(null, null))
                    curList.Add(new MethodCheat(curMethodCheat.m_Cheat, curMethodCheat.m_Set, curMethodCheat.m_Get, curMethodCheat.m_ParameterValue, curMethodCheat.m_Validation));
            }
            return curList;
        }

        /// <summary>
        /// Removes method cheats with unsupported parameters and binds shortcuts. A key is bound
        /// only for a CheatKeyCodeAttribute whose key is not None on a parameterless method; other
        /// cheats stay listed without a shortcut. Because the loop runs backwards, with cheats A
        /// then B both on F1, B is bound and A is removed.
        /// </summary>
        void CheckMethodsValidity(List<MethodCheat> aMethods, Dictionary<KeyCode, MethodCheat> aKeysMethod)
        {
            // Reverse for loop to permit the removing object while we iterate on the list.
            for (var i = aMethods.Count - 1; i >= 0; i--)
            {
                var curMethodCheat = aMethods[i];
                if (curMethodCheat.IsPropertyCheat) continue;
                if (!ParamMethodCheatValidity(curMethodCheat))
                {
                    aMethods.RemoveAt(i);
                    continue;
                }
                var curCheatKeyCode = aMethods[i].m_Cheat as CheatKeyCodeAttribute;
                if (curCheatKeyCode == null) continue;
                var keyCode = curCheatKeyCode.Key;
                if (keyCode == KeyCode.None || curMethodCheat.m_Set.GetParameters().Length != 0) continue;
                
                if (aKeysMethod.ContainsKey(keyCode))
                {
                    m_Debug.Warn(keyCode + " already use for another cheat. " + curMethodCheat.m_Set.Name + " is removed from cheat, assigned another KEYCode ");
                    aMethods.RemoveAt(i);
                }
                else
                {
                    aKeysMethod.Add(keyCode, aMethods[i]);
                }
            }
        }

        /// <summary>
        /// Overridable check that every parameter type is supported; on failure it warns with the
        /// list of supported types and the caller removes the cheat.
        /// </summary>
        protected virtual bool ParamMethodCheatValidity(MethodCheat aMethodCheat)
        {
            var curMethodInfo = aMethodCheat.m_Set;
            ParameterInfo[] paramsInfo = curMethodInfo.GetParameters();

            if (!ValidationParameter(paramsInfo))
            {
                var curMessage = new StringBuilder(); 
                curMessage.Append(curMethodInfo.Name);
                curMessage.Append(" has invalid parameter.");

                for (int i = 0; i < m_TypesSupported.Count; i++)
                {
                    curMessage.Append(m_TypesSupported[i]);
                    curMessage.Append(", ");
                }
                curMessage.Append("can be supported. Maximum of four parameters.");
                m_Debug.Warn(curMessage.ToString()); 
                return false; 
            }
            return true;
        }

        /// <summary>
        /// Stops at the first unsupported parameter; a method with no parameters is valid.
        /// </summary>
        protected virtual bool ValidationParameter(ParameterInfo[] aParameters)
        {
            bool isValidParameter = true;
            foreach (ParameterInfo curParam in aParameters)
            {
                if (!ParameterIsTypeOf(curParam.ParameterType))
                {
                    isValidParameter = false;
                    break;
                }
            }

            return isValidParameter;
        }

        /// <summary>
        /// Exact match against m_TypesSupported: Int32 passes, while double or an enum does not.
        /// </summary>
        protected virtual bool ParameterIsTypeOf(Type aType)
        {
            bool isValidParameter = false;
            foreach (var curType in m_TypesSupported)
            {
                if (curType != aType) continue;

                isValidParameter = true;
                break;
            }

            return isValidParameter;
        }
        #endregion

        #endregion
    }
}
