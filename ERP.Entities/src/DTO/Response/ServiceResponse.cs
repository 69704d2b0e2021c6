/*
 * Generic service reply with a success flag, message, data, error list and status code.
 */
using System.Collections.Generic;

namespace ERP.Entities.DTO.Response
{
    public class ServiceResponse<T>
    {
        public bool Success { get; set; }
        public string Message { get; set; }
        public T Data { get; set; }
        public List<string> Errors { get; set; }
        public int StatusCode { get; set; }

        public ServiceResponse()
        {
            // Errors starts empty, while Success stays false, StatusCode 0 and Data at its default
            // until set.
            Errors = new List<string>();
        }
    }
}
