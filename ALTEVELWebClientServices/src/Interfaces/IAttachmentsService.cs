/*
 * Declares the asynchronous contract for media attached to work orders. It covers reading,
 * uploading, updating and downloading mediums, and checking that an upload folder exists.
 */
using ALTEVEL.App.Common.Models;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ALTEVEL.Web.Client.Services.Interfaces
{
    public interface IAttachmentsService
    {
        Task<List<Medium>> RetrieveWorkOrderMediums(long workOrderId);
        Task<List<Medium>> UploadPicture(byte[] image, string folderPath, string fileName);
        Task UpdateWorkOrderMedium(long woId, Medium[] medium);
        Task UpdateMedium(long mediumId, Medium medium);
        Task<bool> UploadFolderExist(string uploadFolder);
        Task<byte[]> DownloadMedium(long mediumId);
    }
}
