/*
 * Configures the web API host. ConfigureServices registers the SQL Server DataContext, MVC,
 * AutoMapper, bound settings classes, JWT bearer authentication, Swagger and, through
 * MapClassesToInterfaces, the repository implementations with a scoped lifetime. The runtime then
 * calls Configure, which builds the request pipeline in a fixed order: CORS, error handling or
 * HTTPS enforcement, authentication, static files from wwwroot, directory browsing for
 * authenticated users only, MVC, a Swagger error wrapper and the Swagger endpoints. Both methods
 * read the IConfiguration given to the constructor, which supplies the connection string, the
 * AppSettings and EmailSettings sections, and the signing secret.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.IdentityModel.Tokens;
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Data.Services;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.StaticFiles;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.FileProviders;
using Swashbuckle.AspNetCore.Swagger;
using System;
using System.IO;
using System.Text;

namespace TordaVan.Api
{
    public class Startup
    {
        public Startup(IConfiguration configuration)
        {
            // Kept in a property so ConfigureServices can read settings; the host supplies it when
            // it creates Startup.
            Configuration = configuration;
        }

        public IConfiguration Configuration { get; }

        // This method gets called by the runtime. Use this method to add services to the container.
        public void ConfigureServices(IServiceCollection services)
        {
            // Only registers the CORS services; the actual policy is passed inline to UseCors in
            // Configure, so no named policy exists for controllers to reference.
            services.AddCors();
            // Both the context and its options are scoped, so every repository resolved within one
            // HTTP request shares the same DataContext instance, and a new one is created for the
            // next request.
            services.AddDbContext<DataContext>(option =>
            {
                // The colon walks into nested configuration, so this reads DefaultConnection under
                // the ConnectionStrings section, the same value
                // GetConnectionString("DefaultConnection") would return.
                option.UseSqlServer(Configuration["ConnectionStrings:DefaultConnection"]);
            }, ServiceLifetime.Scoped, ServiceLifetime.Scoped);

            services.AddMvc(options =>
            {
                // Turns endpoint routing off so that the UseMvc call in Configure handles routing
                // with the classic MVC route table.
                options.EnableEndpointRouting = false;

            }).SetCompatibilityVersion(Microsoft.AspNetCore.Mvc.CompatibilityVersion.Version_2_2);

            // Scans this assembly for AutoMapper profiles and registers an IMapper built from
            // them.
            services.AddAutoMapper(typeof(Startup).Assembly);

            // The section is used twice: once bound to IOptions<AppSettings> for injection, and
            // once read directly below for the token signing key.
            IConfigurationSection appSettingsSection = Configuration.GetSection("AppSettings");
            services.Configure<AppSettings>(appSettingsSection);
            // Tokens are checked only against the symmetric key built from the Secret setting's
            // ASCII bytes; issuer and audience are not compared. If Secret is missing, GetBytes
            // receives null and throws when these options are built.
            services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme).AddJwtBearer(options =>
                options.TokenValidationParameters = new TokenValidationParameters
                {
                    IssuerSigningKey = new SymmetricSecurityKey(Encoding.ASCII.GetBytes(appSettingsSection["Secret"])),
                    ValidateIssuer = false,
                    ValidateAudience = false
                });

            // Adds every repository interface mapping; kept in a separate method so this one stays
            // short.
            MapClassesToInterfaces(services);
            services.AddSwaggerGen(c =>
            {
                // The document name "v1" must match the segment in "/swagger/v1/swagger.json" used
                // by SwaggerEndpoint in Configure, or the UI cannot load the JSON.
                c.SwaggerDoc("v1", new Microsoft.OpenApi.OpenApiInfo { Title = "My API", Version = "V1" });
            });

            services.Configure<IISOptions>(options =>
            {
                // With this false, IIS integration does not set HttpContext.User automatically
                // from Windows authentication, so the JWT bearer scheme stays the source of the
                // user.
                options.AutomaticAuthentication = false;
            });

            // Bound the same way as AppSettings, so consumers receive IOptions<EmailSettings>
            // populated from the EmailSettings section.
            services.Configure<EmailSettings>(Configuration.GetSection("EmailSettings"));
        }

        // This method gets called by the runtime. Use this method to configure the HTTP request pipeline.
        public void Configure(IApplicationBuilder app, IHostingEnvironment env)
        {
            // Placed first so the CORS headers are added before any later middleware writes a
            // response.
            app.UseCors(x => x.AllowAnyOrigin().AllowAnyMethod().AllowAnyHeader());

            // In development, unhandled exceptions are shown as a detailed error page; elsewhere,
            // HSTS headers are added and plain HTTP requests are redirected to HTTPS.
            if (env.IsDevelopment())
            {
                app.UseDeveloperExceptionPage();
            }
            else
            {
                app.UseHsts();
                app.UseHttpsRedirection();
            }

            // Must come before the UseWhen below, because that branch tests context.User, which is
            // only populated from the bearer token once authentication has run.
            app.UseAuthentication();
            // Serves files from the default web root at their own paths.
            app.UseStaticFiles();
            // Exposes the same wwwroot folder a second time under a prefix, so a file
            // wwwroot/a.png is reachable both at /a.png and at /Uploads/QrCode/a.png. The folder
            // is resolved from the process's current directory, not from the content root.
            app.UseStaticFiles(new StaticFileOptions()
            {
                FileProvider = new PhysicalFileProvider(Path.Combine(Directory.GetCurrentDirectory(), "wwwroot")),
                RequestPath = new PathString("/Uploads/QrCode")
            });
            // Directory listings under /Uploads/QrCode are added only on the branch for
            // authenticated requests; an anonymous request skips this middleware and continues
            // down the main pipeline.
            app.UseWhen(context => context.User.Identity?.IsAuthenticated == true, branch => branch.UseDirectoryBrowser(new DirectoryBrowserOptions()
            {
                FileProvider = new PhysicalFileProvider(Path.Combine(Directory.GetCurrentDirectory(), "wwwroot")),
                RequestPath = new PathString("/Uploads/QrCode")
            }));
            // Runs before the Swagger middleware, so a request reaches Swagger only if no MVC
            // route handled it.
            app.UseMvc();
            // Inline middleware that catches exceptions thrown by Swagger generation and UI for
            // paths under /swagger and turns them into a plain-text 500 response; all other paths
            // pass through unchanged.
            app.Use(async (context, next) =>
            {
                // StartsWithSegments matches whole segments: "/swagger" and
                // "/swagger/v1/swagger.json" match, "/swaggerfoo" does not.
                if (context.Request.Path.StartsWithSegments("/swagger"))
                {
                    try
                    {
                        await next();
                    }
                    catch (Exception ex)
                    {
                        // Setting the status and content type only works if nothing has been
                        // written yet; the catch assumes the exception happened before the
                        // response started.
                        context.Response.StatusCode = 500;
                        context.Response.ContentType = "text/plain";
                        await context.Response.WriteAsync("Swagger generation error:\n" + ex.ToString());
                    }
                }
                else
                {
                    await next();
                }
            });

            // Serves the generated OpenAPI JSON at /swagger/{documentName}/swagger.json, which
            // yields the v1 path used below.
            app.UseSwagger();

            app.UseSwaggerUI(c =>
            {
                c.SwaggerEndpoint("/swagger/v1/swagger.json", "My API V1");
                // With this prefix the UI is served at /swagger, which falls inside the path check
                // of the error-wrapping middleware above.
                c.RoutePrefix = "swagger";
            });
        }

        /// <summary>
        /// Each line maps an interface to its implementation with a scoped lifetime: one instance
        /// per request scope, shared by every consumer in that request, so these repositories can
        /// share the scoped DataContext. Resolving one from a singleton would fail scope validation
        /// when that validation is enabled.
        /// </summary>
        private void MapClassesToInterfaces(IServiceCollection services)
        {
            services.AddScoped<ICountryRepository, CountryRepository>();
            services.AddScoped<IStateRepository, StateRepository>();
            services.AddScoped<IDistrictRepository, DistrictRepository>();
            services.AddScoped<IZoneRepository, ZoneRepository>();
            services.AddScoped<ISectorRepository, SectorRepository>();
            services.AddScoped<IDepartmentRepository, DepartmentRepository>();
            services.AddScoped<IDesignationRepository, DesignationRepository>();
            services.AddScoped<INatureofWorkRepository, NatureofWorkRepository>();
            services.AddScoped<IUnitOfMeasurementRepository, UnitOfMeasurementRepository>();
            services.AddScoped<ISalaryHeadRepository, SalaryHeadRepository>();
            services.AddScoped<IServiceTypeRepository, ServiceTypeRepository>();
            services.AddScoped<IItemTypeRepository, ItemTypeRepository>();
            // The Old interfaces here and their counterparts registered further down, such as
            // IConsumableRepository, are distinct types, so controllers can inject either one
            // independently.
            services.AddScoped<IConsumableRepositoryOld, ConsumableRepositoryOld>();
            services.AddScoped<IPartyRepository, PartyRepository>();
            services.AddScoped<IEmployeeCategoryRepository, EmployeeCategoryRepository>();
            services.AddScoped<IEmployeeRepository, EmployeeRepository>();
            services.AddScoped<IPartyBankRepository, PartyBankRepository>();
            services.AddScoped<ISiteRepository, SiteRepository>();
            services.AddScoped<IPurchaseOrderRepository, PurchaseOrderRepository>();
            services.AddScoped<ISupervisorAttendanceRepository, SupervisorAttendanceRepository>();
            services.AddScoped<IStockGroupRepository, StockGroupRepository>();
            services.AddScoped<IMachineRepositoryOld, MachineRepositoryOld>();
            services.AddScoped<ISparePartsRepositoryOld, SparePartsRepositoryOld>();
            services.AddScoped<IWorkOrderTypeRepository, WorkOrderTypeRepository>();
            services.AddScoped<IWorkOrderRepository, WorkOrderRepository>();
            services.AddScoped<IWorkOrderGoodsAndMachineryRepository, WorkOrderGoodsAndMachineryRepository>();
            services.AddScoped<IWorkOrderServiceRepository, WorkOrderServiceRepository>();
            services.AddScoped<IKpiTypeRepository, KpiTypeRepository>();
            services.AddScoped<IKeyPerformanceIndicatorRepository, KeyPerformanceIndicatorRepository>();
            services.AddScoped<IKpiWeightageRepository, KpiWeightageRepository>();
            services.AddScoped<IDocumentTypeRepository, DocumentTypeRepository>();
            services.AddScoped<IEmployeeDocumentRepository, EmployeeDocumentRepository>();
            services.AddScoped<IPartyDocumentRepository, PartyDocumentRepository>();
            services.AddScoped<IMenuRepository, MenuRepository>();
            services.AddScoped<ITrainingRepository, TrainingRepository>();
            services.AddScoped<IMachineBreakdownRepository, MachineBreakdownRepository>();
            services.AddScoped<IMaterialAndMachineRequisitionRepository, MaterialAndMachineRequisitionRepository>();
            services.AddScoped<IMaterialAndMachineRequisitionDetailRepository, MaterialAndMachineRequisitionDetailRepository>();
            services.AddScoped<IMaterialIssueRepository, MaterialIssueRepository>();
            services.AddScoped<IMaterialIssueDetailRepository, MaterialIssueDetailRepository>();
            services.AddScoped<IEmployeeEarningRepository, EmployeeEarningRepository>();
            services.AddScoped<ICompanyDeductionRepository, CompanyDeductionRepository>();
            services.AddScoped<IEmployeeAllocationRepository, EmployeeAllocationRepository>();
            services.AddScoped<ISupervisorVisitRepository, SupervisorVisitRepository>();
            services.AddScoped<IEmployeePettyExpenseRepository, EmployeePettyExpenseRepository>();
            services.AddScoped<IEmployeePettyExpenseDetailRepository, EmployeePettyExpenseDetailRepository>();
            services.AddScoped<IEmployeeAttendanceRepository, EmployeeAttendanceRepository>();
            services.AddScoped<IFeedbackTypeRepository, FeedbackTypeRepository>();
            services.AddScoped<IEmployeeEarningDetailRepository, EmployeeEarningDetailRepository>();
            services.AddScoped<IEmployeeDeductionRepository, EmployeeDeductionRepository>();
            services.AddScoped<IWorkOrderServiceDetailRepository, WorkOrderServiceDetailRepository>();
            services.AddScoped<ICustomerFeedbackRepository, CustomerFeedbackRepository>();
            services.AddScoped<ICustomerComplaintRepository, CustomerComplaintRepository>();
            services.AddScoped<IDivisionRepository, DivisionRepository>();
            services.AddScoped<IEmployeeLoanRepository, EmployeeLoanRepository>();

            // Registrations continue by feature group; their order does not matter for resolution
            // as long as each interface used by a controller appears here.
            services.AddScoped<IMachineTypeRepository, MachineTypeRepository>();
            services.AddScoped<ITrainingTypeRepository, TrainingTypeRepository>();
            services.AddScoped<ISiteAuditRepository, SiteAuditRepository>();
            services.AddScoped<IWorkOrderServiceDetailRepository, WorkOrderServiceDetailRepository>();

            services.AddScoped<ICityRepository, CityRepository>();
            services.AddScoped<IAreaRepository, AreaRepository>();
            services.AddScoped<IProfessionalTaxSlabRepository, ProfessionalTaxSlabRepository>();
            services.AddScoped<IUserRegistrationRepository, UserRegistrationRepository>();
            services.AddScoped<ILoginRepository, LoginRepository>();

            // Site audit variants each have their own interface and implementation pair rather
            // than sharing one generic repository registration.
            services.AddScoped<IPlumberWaterDrainageSiteAuditRepository, PlumberWaterDrainageSiteAuditRepository>();
            services.AddScoped<IFireFightingSystemSiteAuditRepository, FireFightingSystemSiteAuditRepository>();
            services.AddScoped<IDieselGeneratorFuelCheckSiteAuditRepository, DieselGeneratorFuelCheckSiteAuditRepository>();
            services.AddScoped<IEquipmentMaintenanceLogSiteAuditRepository, EquipmentMaintenanceLogSiteAuditRepository>();
            services.AddScoped<IEmployeeAdvanceRepository, EmployeeAdvanceRepository>();
            services.AddScoped<IEmployeeFineAndDamageRepository, EmployeeFineAndDamageRepository>();
            services.AddScoped<IEmployeeAdvanceDetailRepository, EmployeeAdvanceDetailRepository>();
            services.AddScoped<IEmployeeFineAndDamageDetailRepository, EmployeeFineAndDamageDetailRepository>();
            services.AddScoped<IAccountRepository, AccountRepository>();
            services.AddScoped<IHomeAllowanceExpensesRepository, HomeAllowanceExpensesRepository>();
            services.AddScoped<IEmployeeTourExpenseRepository, EmployeeTourExpenseRepository>();
            services.AddScoped<IEmployeeTourExpenseDetailRepository, EmployeeTourExpenseDetailRepository>();
            services.AddScoped<IMachineRepository, MachineRepository>();
            services.AddScoped<ISparePartsRepository, SparePartsRepository>();
            services.AddScoped<IConsumableRepository, ConsumableRepository>();
            services.AddScoped<ICustomerFeedbackDetailRepository, CustomerFeedbackDetailRepository>();
            services.AddScoped<IConsumableDetailRepository, ConsumableDetailRepository>();
            services.AddScoped<IMachineGroupRepository, MachineGroupRepository>();
            services.AddScoped<IMachineDetailRepository, MachineDetailRepository>();
            services.AddScoped<IAccessoriesRepository, AccessoriesRepository>();
            services.AddScoped<IAccessoriesDetailRepository, AccessoriesDetailRepository>();
            services.AddScoped<ISparePartsDetailRepository, SparePartsDetailRepository>();
            services.AddScoped<IPurchaseOrderDetailRepository, PurchaseOrderDetailRepository>();
            services.AddScoped<IPaySlipRepository, PaySlipRepository>();
            services.AddScoped<ISalarySheetRepository, SalarySheetRepository>();
            services.AddScoped<IEmployeeTransferRepository, EmployeeTransferRepository>();
            services.AddScoped<IEnetBankingRepository, EnetBankingRepository>();
            services.AddScoped<IMonthlyLiabilityRepository, MonthlyLiabilityRepository>();
            services.AddScoped<IPfContributionRepository, PfContributionRepository>();
            services.AddScoped<ICompanyPfContributionRepository, CompanyPfContributionRepository>();
            services.AddScoped<IEsiChallanRepository, EsiChallanRepository>();
            services.AddScoped<IPurchaseInvoiceRepository, PurchaseInvoiceRepository>();
            services.AddScoped<IPurchaseInvoiceDetailRepository, PurchaseInvoiceDetailRepository>();
            services.AddScoped<IExcelUploadRepository, ExcelUploadRepository>();
            services.AddScoped<IDeliveryNoteRepository, DeliveryNoteRepository>();
            services.AddScoped<IDeliveryNoteDetailRepository, DeliveryNoteDetailRepository>();
            services.AddScoped<IFinancialYearRepository, FinancialYearRepository>();
            services.AddScoped<IStockRepository, StockRepository>();
            services.AddScoped<IPurchaseOrderForPrintRepository, PurchaseOrderForPrintRepository>();
            services.AddScoped<IDeliveryNoteForPrintRepository, DeliveryNoteForPrintRepository>();
            services.AddScoped<IMonthlyESIRepository, MonthlyESIRepository>();
            services.AddScoped<IPurchaseInvoiceForPrintRepository, PurchaseInvoiceForPrintRepository>();
            services.AddScoped<ISalesOrderRepository, SalesOrderRepository>();
            services.AddScoped<ISalesOrderDetailRepository, SalesOrderDetailRepository>();
            services.AddScoped<ISalesInvoiceRepository, SalesInvoiceRepository>();
            services.AddScoped<ISalesInvoiceDetailRepository, SalesInvoiceDetailRepository>();
            services.AddScoped<ISalesInvoiceForPrintRepository, SalesInvoiceForPrintRepository>();
            services.AddScoped<IUniformRepository, UniformRepository>();
            services.AddScoped<IEmployeeUniformRepository, EmployeeUniformRepository>();
            services.AddScoped<IUniformTypeRepository, UniformTypeRepository>();
            services.AddScoped<IMinimumWageRepository, MinimumWageRepository>();
            // The interface and class names differ here: IBonusReportRepository resolves to
            // BonusRepository, so search for the class name when tracing the implementation.
            services.AddScoped<IBonusReportRepository, BonusRepository>();
            services.AddScoped<IMachineBreakdownAndServiceRepository, MachineBreakdownAndServiceRepository>();
            services.AddScoped<ICustomerEquipmentRepository, CustomerEquipmentRepository>();
            services.AddScoped<IMachineMaintenanceLogRepository, MachineMaintenanceLogRepository>();
            services.AddScoped<IMachineLogSheetRepository, MachineLogSheetRepository>();
            services.AddScoped<ICheckingPointRepository, CheckingPointRepository>();
            services.AddScoped<ILeaveListRepository, LeaveListRepository>();
            services.AddScoped<IQualityAuditRepository, QualityAuditRepository>();
            services.AddScoped<IUserRepository, UserRepository>();
            services.AddScoped<IEmployeePromotionRepository, EmployeePromotionRepository>();
            services.AddScoped<IYearRepository, YearRepository>();
            services.AddScoped<IRoleRepository, RoleRepository>();
            services.AddScoped<IServiceChargeRepository, ServiceChargeRepository>();
            services.AddScoped<IBillingRepository, BillingRepository>();
            services.AddScoped<IBillingDetailRepository, BillingDetailRepository>();
            services.AddScoped<IBillingForPrintRepository, BillingForPrintRepository>();
            services.AddScoped<IBillingDetailedForPrintRepository, BillingDetailedForPrintRepository>();

            // Report repositories are registered like the data repositories, with the same
            // per-request lifetime.
            services.AddScoped<IEmployeeForReportRepository, EmployeeForReportRepository>();
            services.AddScoped<IOvertimeReportRepository, OvertimeReportRepository>();
            services.AddScoped<IPTaxReportRepository, PTaxReportRepository>();
            services.AddScoped<ILeaveReportRepository, LeaveReportRepository>();
            services.AddScoped<IMusterRollRepository, MusterRollRepository>();
            services.AddScoped<IPTaxTotalAmountDeductedReportRepository, PTaxTotalAmountDeductedReportRepository>();
            services.AddScoped<IPTaxTotalEmployeeCountSlabReportRepository, PTaxTotalEmployeeCountSlabReportRepository>();
            services.AddScoped<IEmployeeWisePfContributionRepository, EmployeeWisePfContributionRepository>();
            services.AddScoped<IRoleWiseMenuRepository, RoleWiseMenuRepository>();
            services.AddScoped<IEmployeeAttendanceReportRepository, EmployeeAttendanceReportRepository>();
            services.AddScoped<IEmployeeAllocationReportRepository, EmployeeAllocationReportRepository>();
            services.AddScoped<IMusterRollReportRepository, MusterRollReportRepository>();

            services.AddScoped<ITrainerRepository, TrainerRepository>();
            services.AddScoped<ITrainingScheduleRepository, TrainingScheduleRepository>();
            services.AddScoped<ITrainingAttendanceRepository, TrainingAttendanceRepository>();
            services.AddScoped<IEmployeeTrainingSearchRepository, EmployeeTrainingSearchRepository>();
            services.AddScoped<ITrainingAttendanceSearchRepository, TrainingAttendanceSearchRepository>();

            services.AddScoped<IEmployeeTrainingEvaluationRepository, EmployeeTrainingEvaluationRepository>();
            services.AddScoped<ITrainingEvaluationSearchRepository, TrainingEvaluationSearchRepository>();
            // The email repository lives in the same scope as the others; its settings come from
            // the EmailSettings section bound in ConfigureServices.
            services.AddScoped<IEmailServiceRepository, EmailServiceRepository>();

            services.AddScoped<IEmployeeProfileForMobileRepository, EmployeeProfileForMobileRepository>();
            services.AddScoped<IEmployeeSearchRepository, EmployeeSearchRepository>();
            services.AddScoped<IUserListRepository, UserListRepository>();

            // The interface names are spelled Catogry while the classes are spelled Category;
            // renaming either side means updating this mapping and every injection site.
            services.AddScoped<IQuizCatogryRepository, QuizCategoryRepository>();
            services.AddScoped<IQuizUserRegistrationRepository, QuizUserRegistrationRepository>();
            services.AddScoped<IQuizLoginRepository, QuizLoginRepository>();
            services.AddScoped<IQuizQuestionAnswerRepository, QuizQuestionAnswerRepository>();
            services.AddScoped<IQuizQuestionOptionRepository, QuizQuestionOptionRepository>();
            // Last registration; a controller that depends on an interface missing from this list
            // fails when the container tries to activate it for a request.
            services.AddScoped<IQuizLibCatogryRepository, QuizLibCategoryRepository>();
        }
    }

}
