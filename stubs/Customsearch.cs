/*
 * Stand-in for the Google.Apis.Customsearch.v1 client, which no registry here serves: only what
 * ScanV2.AddLinkGoogle calls, built on the served Google.Apis library, which sends
 * GET customsearch/v1?q=&cx=&key= and reads the JSON answer. The address is the service's own
 * unless the environment variable CUSTOMSEARCH_URL points it at another server.
 */
using System;
using System.Collections.Generic;
using Google.Apis.Discovery;
using Google.Apis.Requests;
using Google.Apis.Services;
using Google.Apis.Util;
using Newtonsoft.Json;

namespace Google.Apis.Customsearch.v1
{
    public class CustomsearchService : BaseClientService
    {
        public CustomsearchService(Initializer initializer) : base(initializer)
        {
            Cse = new CseResource(this);
        }

        public CseResource Cse { get; }
        public override string Name => "customsearch";
        public override string BaseUri =>
            Environment.GetEnvironmentVariable("CUSTOMSEARCH_URL") ?? BaseUriOverride ?? "https://customsearch.googleapis.com/";
        public override string BasePath => "";
        public override string BatchUri => BaseUri + "batch";
        public override string BatchPath => "batch";
        public override IList<string> Features => new string[0];
    }

    public class CseResource
    {
        private readonly IClientService service;

        public CseResource(IClientService service)
        {
            this.service = service;
        }

        public ListRequest List(string q)
        {
            return new ListRequest(service, q);
        }

        /// <summary>
        /// Only the q and cx query parameters are declared here. The library's list request also
        /// offers further search options such as num and start, which this stub cannot send.
        /// </summary>
        public class ListRequest : ClientServiceRequest<Data.Search>
        {
            public ListRequest(IClientService service, string q) : base(service)
            {
                Q = q;
                InitParameters();
            }

            [RequestParameter("q", RequestParameterType.Query)]
            public virtual string Q { get; set; }

            [RequestParameter("cx", RequestParameterType.Query)]
            public virtual string Cx { get; set; }

            public override string MethodName => "list";
            public override string HttpMethod => "GET";
            public override string RestPath => "customsearch/v1";

            protected override void InitParameters()
            {
                base.InitParameters();
                RequestParameters.Add("q", new Parameter { Name = "q", IsRequired = false, ParameterType = "query" });
                RequestParameters.Add("cx", new Parameter { Name = "cx", IsRequired = false, ParameterType = "query" });
            }
        }
    }
}

namespace Google.Apis.Customsearch.v1.Data
{
    /// <summary>
    /// Only items and their link are kept. The library's Search and Result types carry more fields
    /// of the answer, which are lost here.
    /// </summary>
    public class Search : IDirectResponseSchema
    {
        [JsonProperty("items")]
        public virtual IList<Result> Items { get; set; }

        public virtual string ETag { get; set; }
    }

    public class Result
    {
        [JsonProperty("link")]
        public virtual string Link { get; set; }
    }
}
