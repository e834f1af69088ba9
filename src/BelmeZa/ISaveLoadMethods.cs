/*
 * Contract for the storage backend that reads, writes, checks and deletes save files. Each call
 * gets the resolved real file path and that file's registration list. The partial calls also get
 * one manager id.
 */
using System.Collections.Generic;

namespace BelmeZa
{
    public interface ISaveLoadMethods
    {
        ESaveResult SaveToFile(string aPath, List<SaveMethodGlobal.RegistrationInfo> aRegsData);
        ESaveResult SavePartialToFile(string aPath, string aManagerId, List<SaveMethodGlobal.RegistrationInfo> aRegsData);

        ELoadResult LoadFromFile(string aPath, List<SaveMethodGlobal.RegistrationInfo> aRegsData);
        ELoadResult LoadPartialFromFile(string aPath, string aManagerId, List<SaveMethodGlobal.RegistrationInfo> aRegsData);

        EFileExistsResult FileExists(string aPath, List<SaveMethodGlobal.RegistrationInfo> aRegsData);
        EDeleteResult DeleteFile(string aPath, List<SaveMethodGlobal.RegistrationInfo> aRegsData);
    }
}
