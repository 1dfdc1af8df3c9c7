/*
 * Registers the app's view models, pages and shared services with the dependency injection
 * container, and sets up Mapster mappings from server models to view models.
 * AddBelvaLioDependencies is the entry point: it registers a combined JSON type resolver, then
 * chains AddServices and AddViews, then adds the store, repository and proxy. AddMappersLocal is
 * not called from the entry point and only changes Mapster's global settings.
 */
using System.Text.Json.Serialization.Metadata;

using Mapster;

using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Graphics;

using SOLRELIO.GalreVik.Mobile.Common;
using SOLRELIO.GalreVik.Mobile.Common.Web;

using BelvaLio.Http;
using BelvaLio.Models;
using BelvaLio.ViewModels;
using BelvaLio.Views;

namespace BelvaLio.Extensions;

internal static class ConfigureServices
{

	public static IServiceCollection AddBelvaLioDependencies(this IServiceCollection services)
	{
		// Combine asks the resolvers in order, so BelvaLioJsonContext wins over CommonJsonContext
		// for a type both know.
		services.AddSingleton<IJsonTypeInfoResolver>(svc => JsonTypeInfoResolver.Combine(BelvaLio.Http.BelvaLioJsonContext.Default, CommonJsonContext.Default));


		// Views and view models are transient, so each resolve gets a new instance, while
		// LocalStore, Repo and Proxy are shared for the container's lifetime.
		services.AddServices()
				.AddViews()
				.AddSingleton<LocalStore>()
				.AddSingleton<IRepo, Repo>()
				.AddSingleton<IProxy, Proxy>();

		return services;
	}

	public static IServiceCollection AddServices(this IServiceCollection services)
	{
		// View models
		services.AddTransient<ArticleViewModel>()
				.AddTransient<ArticleDetailsViewModel>()
				.AddTransient<BrowseInvCasiersViewModel>()
				.AddTransient<CasierContentViewModel>()
				.AddTransient<CasierViewModel>()
				.AddTransient<CloseArticleViewModel>()
				.AddTransient<HomeViewModel>()
				.AddTransient<LoginViewModel>()
				.AddTransient<StartViewModel>()
				;

		return services;
	}



	public static IServiceCollection AddViews(this IServiceCollection services)
	{
		// Views
		services.AddTransient<ArticleDetailsView>()
				.AddTransient<ArticlePage>()
				.AddTransient<BrowseInvCasiersPage>()
				.AddTransient<CasierContentPage>()
				.AddTransient<CasierPage>()
				.AddTransient<CloseArticlePage>()
				.AddTransient<HomePage>()
				.AddTransient<LoginPage>()
				.AddTransient<StartPage>()
				;
		return services;
	}


	/// <summary>
	/// NewConfig replaces any earlier rules for the same type pair, so calling this again resets
	/// them. QuStock and QuCas are ignored, and the server's QuCas goes to QuAllCas instead.
	/// </summary>
	public static IServiceCollection AddMappersLocal(this IServiceCollection services)
	{
		//InventPosStats => HomeViewModel
		TypeAdapterConfig<InventPosStats, HomeViewModel>.NewConfig();

		//InventStockCasierStats => CasierViewModel
		TypeAdapterConfig<InventStockCasierStats, CasierViewModel>.NewConfig()
			.Map(dst => dst.HasCasier, src => src != null)
			.Map(dst => dst.CasierText, src => src.ToString())
			;

		//Mobile.Common.ArticleInfo => ArticleViewModel
		TypeAdapterConfig<SOLRELIO.GalreVik.Mobile.Common.Models.ArticleInfo, ArticleViewModel>.NewConfig()
					.Map(dst => dst.ImageArticle, src => Proxy.Instance.ImageUrl(src, "article.png"))
					.Ignore(dst => dst.QuStock)
					.Ignore(dst => dst.QuCas)
					.Map(dst => dst.QuAllCas, src => src.QuCas)
					;

		// Without rules, members are copied by matching name.
		TypeAdapterConfig<ArticleViewModel, SOLRELIO.GalreVik.Mobile.Common.Models.Ventilation>.NewConfig();

		TypeAdapterConfig<ArticleViewModel, SOLRELIO.GalreVik.Mobile.Common.Models.SerialLot>.NewConfig();

		// The ignore uses a string, so renaming Item will not be caught at compile time.
		TypeAdapterConfig<ArticleViewModel, ArticleDetailsViewModel>.NewConfig()
					.Ignore("Item");


		// Close article
		TypeAdapterConfig<SOLRELIO.GalreVik.Mobile.Common.Models.ArticleInfo, CloseArticleViewModel>.NewConfig()
					.Map(dst => dst.ImageArticle, src => Proxy.Instance.ImageUrl(src, "article.png"))
					.Map(dst => dst.StockDefCode, src => src.CodeStockDef)
					.Map(dst => dst.CasierDefCode, src => src.CodeCasierDef);



		// The mappings are not stored in the container; services is returned unchanged so calls
		// can be chained.
		return services;
	}

}
