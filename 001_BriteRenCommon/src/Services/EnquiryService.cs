/*
 * Sends an enquiry to the backend: it takes an access token, maps the Enquiry model to its DTO,
 * and posts it with bearer authentication. The outcome is reported as a bool instead of an
 * exception.
 */
using System;
using System.Threading.Tasks;
using RestClient.Standard;
using BriteRen.Common.Dto;
using BriteRen.Common.Exceptions;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.Transformers.Base;

namespace BriteRen.Common.Services
{
    public class EnquiryService : IEnquiryService
    {
        private readonly IRestClient _restClient;
        private readonly IAuthenticationService _authenticationService;
        private readonly ITransformer<EnquiryDto, Enquiry> _enquiryTransformer;

        public EnquiryService(IRestClient restClient, IAuthenticationService authenticationService, ITransformer<EnquiryDto, Enquiry> enquiryTransformer)
        {
            _restClient = restClient;
            _authenticationService = authenticationService;
            _enquiryTransformer = enquiryTransformer;
        }

        public async Task<bool> SendEnquiry(Enquiry enquiry)
        {
            try
            {
                var token = await _authenticationService.GetTokenAsync();
                var dto = _enquiryTransformer.Transform(enquiry);
                
                var response = await _restClient.PostAsync(SharedConfig.Instance.BaseUrl, ServicesResources.EnquiryBase, dto, parameters =>
                {
                    return parameters.WithBearerAuthentication(token.AccessToken);
                });
                // The result is true only for a success status code; other responses return false
                // without throwing.
                return response.IsSuccessStatusCode;
            }
            catch (AuthenticationException e)
            {
                Console.WriteLine(e.Message);
                return false;
            }
            catch (RestClientException e)
            {
                Console.WriteLine(e.Message);
                return false;
            }
        }
    }
}
