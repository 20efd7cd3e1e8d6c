/*
 * Small request models: a device token with an optional user id, a single Guid, a code string and
 * a list of Guids.
 */
using System;
using System.Collections.Generic;
using CalbeVio.Helpers;
using CalbeVio.Model;

namespace CalbeVio.FenrelioApiService
{
    public class ServiceRequest_DeviceUnregister: BaseBindingModel
    {
        public string DeviceToken;
        public Guid? UserId;
    }

    public class ServiceRequest_ID : BaseBindingModel
    {
        /// <summary>
        /// Non-nullable, so an unset ID is Guid.Empty.
        /// </summary>
        public Guid ID;
    }

    public class ServiceRequest_Code : BaseBindingModel
    {
        public string code;
    }
    public class ServiceRequest_ReturnItem: BaseBindingModel
    {
        public List<Guid> IDs;
    }
}
