/*
 * Property bag shaped like a file service's JSON reply: a status flag, code and message at the top
 * level, with a nested data record for access id, business id, storage object name, URLs, suffix
 * and size.
 */
using System;

namespace Auto3dBuilderServer.tools
{
    class FileResModel
    {
        public Boolean success { get; set; }
        public int code { get; set; }
        public String message { get; set; }
        public DataResModel data { get; set; }

        public class DataResModel
        {
            public String fileAccessId { get; set; }
            public String businessId { get; set; }
            public Boolean success { get; set; }
            public String ossObjectName { get; set; }
            public String[] fileUrl { get; set; }
            public String fileSuffix { get; set; }
            public int fileSize { get; set; }
        }
    }
}
