using System.IO;
using UnityEngine;

namespace BelmeZa
{
    /// <summary>
    /// The values from FileNotFound onward are expected to come from the ISaveLoadMethods
    /// implementation. The others are returned by the save classes themselves.
    /// </summary>
    public enum ELoadResult
    {
        Success,                    //Load data from file
        CurrentUserNotSelected,     //Not user selected to load files
        ReadWriteInstanceNull,      //No read write methods initialized/set
        FileNotFound,               //File for datas not found            
        ReadFileError,              //Error on read file
        NoRegistrationForFile       //No registration for the file found
    }
    public enum ESaveResult
    {
        Success,                    //Save data to file
        CurrentUserNotSelected,     //Not user selected to save files
        ReadWriteInstanceNull,      //No read write methods initialized/set
        FileNotFound,	            //File for datas not found
        ReadFileError,			    //Error on read file (free space , hard disk , etc...) 
        WriteFileError,             //Error on write file (free space , hard disk , etc...) 
        CreateDirectoryError,       //Error on create directory (free space , hard disk , etc...) 
        SaveFunctionNull,           //Callback save function is null 
        NotEnoughFreeStorageSpace,  //Not enough free storage space !
        NoRegistrationForFile       //No registration for the file found
    }

    public enum EDeleteResult
    {
        Success,                    // Delete done
        CurrentUserNotSelected,     // Not user selected for user data
        FileNotFound,               // No file to delete
        ReadWriteInstanceNull,      // No read write methods initialized/set
        NoRegistrationForFile       // No registration for the file found
    }

    public enum EFileExistsResult
    {
        FileExists,                 //File exists
        CurrentUserNotSelected,     //Not user selected for user data
        FileNotFound,               //File not found
        ReadWriteInstanceNull,      //No read write methods initialized/set
        NoRegistrationForFile       //No registration for the file found
    }
}
