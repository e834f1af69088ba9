/*
 * Attributes that mark static methods and properties as cheats, grouped by Category and Title,
 * which AbstractCheatManager reads by reflection to build its cheat list and shortcut table.
 */
using System;
using UnityEngine;

namespace BelmeZa
{
    /// <summary>
    /// AllowMultiple lets one member carry several cheats. With aIsValidation true, the member
    /// instead gates the cheat that has the same Category and Title.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true)]
    public class CheatAttribute : System.Attribute
    {
        #region Members

        protected string category = string.Empty;
        protected string title = string.Empty;
        protected bool isValidation;

        #endregion

        #region Properties
        public string Category
        {
            get { return category; }
        }

        public string Title
        {
            get { return title; }
        }

        public bool Validation
        {
            get { return isValidation; }
        }
        #endregion

        #region Methode

        public CheatAttribute(string aCategory, string aTitle, bool aIsValidation = false)
        {
            category = aCategory;
            title = aTitle;
            isValidation = aIsValidation;
        }
        #endregion
    }

    /// <summary>
    /// Adds a key that, together with the manager's two modifier keys, runs a parameterless method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property, AllowMultiple = true)]
    public class CheatKeyCodeAttribute : CheatAttribute
    {
        #region Attribut
        protected KeyCode keyCode;
        #endregion

        #region
        public KeyCode Key
        {
            get { return keyCode; }
        }
        #endregion

        #region Function
        public CheatKeyCodeAttribute(string aCategory, string aTitle, KeyCode aKeyCode)
            : base(aCategory, aTitle)
        {
            keyCode = aKeyCode;
        }

        /// <summary>
        /// Leaves keyCode at KeyCode.None, so the manager binds no shortcut for it.
        /// </summary>
        public CheatKeyCodeAttribute(string aCategory, string aTitle, bool aIsValidation = false)
            : base(aCategory, aTitle, aIsValidation)
        {
        }
        #endregion
    }
}
