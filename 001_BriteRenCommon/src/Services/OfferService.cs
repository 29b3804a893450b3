/*
 * Retrieves offers from the backend using the signed-in user's token and converts them through the
 * offer transformer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RestClient.Standard.Http;
using BriteRen.Common.Dto;
using BriteRen.Common.Exceptions;
using BriteRen.Common.Exceptions.Base;
using BriteRen.Common.Models;
using BriteRen.Common.Resources;
using BriteRen.Common.Services.Interfaces;
using BriteRen.Common.Transformers.Base;

namespace BriteRen.Common.Services
{
    public class OfferService : IOfferService
    {
	    private readonly RestClient.Standard.IRestClient _restClient;
	    private readonly IAuthenticationService _authenticationService;
	    private readonly ITransformer<OfferDto, Offer> _offerTransformer;

	    public OfferService(RestClient.Standard.IRestClient restClient, IAuthenticationService authenticationService, ITransformer<OfferDto, Offer> offerTransformer)
	    {
		    _restClient = restClient;
		    _authenticationService = authenticationService;
		    _offerTransformer = offerTransformer;
	    }

	    /// <summary>
	    /// Returns an empty list with no token, null on a blank body, and the transformed list
	    /// otherwise. A missing Contents keeps the empty list. Only token failures are caught, and
	    /// they are rethrown; REST client and JSON errors reach the caller unwrapped.
	    /// </summary>
	    public async Task<ICollection<Offer>> GetOffersAsync()
	    {
		    try
		    {
		        Token token = await _authenticationService.GetTokenAsync();
		        var offers = new List<Offer>();
		        if (!string.IsNullOrWhiteSpace(token?.AccessToken))
		        {
		            var response = await _restClient.GetAsync(SharedConfig.Instance.BaseUrl, ServicesResources.Offers, parameters => parameters.WithBearerAuthentication(token.AccessToken));
                    // Ignoring JSON nulls leaves those OfferDto properties at their defaults
                    // instead of setting them to null.
                    var jsonSettings = new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore };
		            var responseString = await response.Content.ReadAsStringAsync();
		            if (string.IsNullOrWhiteSpace(responseString))
		                return null;

		            var offersCollection = JsonConvert.DeserializeObject<CollectionDto<OfferDto>>(responseString, jsonSettings);
		            offers = offersCollection.Contents != null ? _offerTransformer.Transform(offersCollection.Contents)?.ToList() : offers;
		        }

		        return offers;
		    }
		    catch (RetrieveTokenException e)
		    {
		        throw e;
		    }
	    }
    }
}
