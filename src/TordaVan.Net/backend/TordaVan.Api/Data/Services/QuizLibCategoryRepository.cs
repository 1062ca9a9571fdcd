/*
 * Reads and writes quiz library categories, their sub-category details and library documents
 * through SQL Server stored procedures, and saves uploaded PDF files under the web root. Each
 * public method opens its own connection from the connection string captured at construction, runs
 * one procedure, and either maps the rows into a model list or turns the outcome into a
 * ResultMessage. The write methods catch exceptions and report them in the result. The read
 * methods let database errors propagate to the caller. The document detail insert saves the PDF
 * through UploadPdfAsync first, then passes the resulting relative URL to its insert procedure.
 */
using TordaVan.Api.Data.Helpers;
using TordaVan.Api.Data.Interfaces;
using TordaVan.Api.Models;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace TordaVan.Api.Data.Services
{
    public class QuizLibCategoryRepository : IQuizLibCatogryRepository
    {
        /// <summary>
        /// Read once in the constructor. Every method builds a fresh SqlConnection from it, so no
        /// connection or reader is shared between calls, and the class holds no other state.
        /// </summary>
        private readonly string _connectionString;
        public QuizLibCategoryRepository(IConfiguration configuration)
        {
            _connectionString = configuration.GetConnectionString("DefaultConnection");
        }

        /// <summary>
        /// Returns one QuizLibCategoryModel per row from the category select procedure, in the
        /// order the procedure returns them. An empty result gives an empty list, not null.
        /// </summary>
        public async Task<List<QuizLibCategoryModel>> Getall()
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("selsanix_quiz.udspQuizLibCategorySelect", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    List<QuizLibCategoryModel> response = new List<QuizLibCategoryModel>();
                    // The connection opens only after the command is configured. The using blocks
                    // close it, along with the reader, when the method returns or throws.
                    await sql.OpenAsync();

                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        while (await reader.ReadAsync())
                        {
                            response.Add(MapToList(reader));
                        }
                    }
                    return response;
                }
            }
        }
        /// <summary>
        /// Maps the reader's current row by column name, so column order in the result does not
        /// matter but the names must match. The cast on id throws if that column is NULL or not an
        /// int. For the text columns, ToString turns a database NULL into an empty string, so a
        /// category with no icon yields iconPath "" rather than null.
        /// </summary>
        private QuizLibCategoryModel MapToList(SqlDataReader reader)
        {
            QuizLibCategoryModel c = new QuizLibCategoryModel();
            c.id = (int)reader["id"];
            c.libSubjectName = reader["libSubjectName"].ToString();
            c.libSubjectDescription = reader["libSubjectDescription"].ToString();
            c.iconPath = reader["iconPath"].ToString();
            return c;
        }

        /// <summary>
        /// Inserts a category from its three text fields. The parameter types are inferred from the
        /// values supplied.
        /// </summary>
        public async Task<ResultMessage> InsertQuizLibCategoryrAsync(QuizLibCategoryModel objQuizLibCategory)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("selsanix_quiz.udspQuizLibCategoryInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@libSubjectName", objQuizLibCategory.libSubjectName));
                    cmd.Parameters.Add(new SqlParameter("@libSubjectDescription", objQuizLibCategory.libSubjectDescription));
                    cmd.Parameters.Add(new SqlParameter("@iconPath", objQuizLibCategory.iconPath));
                    try
                    {
                        await sql.OpenAsync();
                        // ExecuteNonQueryAsync returns the affected-row count, or -1 when the
                        // procedure reports no count, for example under SET NOCOUNT ON.
                        int val = await cmd.ExecuteNonQueryAsync();
                        // Only a negative count is reported as Success, with that count as the
                        // body. A reported count of zero or more, such as 1 for one inserted row,
                        // is returned as NoRecordFound.
                        if (val < 0)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = val };
                        }
                        else
                        { return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound }; }
                    }
                    catch (Exception ex)
                    {
                        // Any exception here, whether from opening the connection or from the
                        // procedure, is returned with status DuplicateRecord and the exception
                        // message as the body.
                        return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Lists the detail rows for one category id. Columns are read by position, so the
        /// procedure must return id, title, description, imagePath, libCategoryId and isActive in
        /// that order. Title must not be NULL, while a NULL description or imagePath becomes null.
        /// isActive is read with GetInt32, so it must come back as an int column.
        /// </summary>
        public async Task<List<QuizLibCategoryDetailModel>> GetQuizLibraryDetails(int categoryId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("selsanix_quiz.udspQuizLibCategoryDetails", sql))
                {
                    cmd.CommandText = "selsanix_quiz.udspQuizLibCategoryDetails";
                    cmd.CommandType = CommandType.StoredProcedure;
                    SqlParameter statId = cmd.CreateParameter();
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@categoryId", categoryId));
                    List<QuizLibCategoryDetailModel> response = new List<QuizLibCategoryDetailModel>();

                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        List<QuizLibCategoryDetailModel> detailData = new List<QuizLibCategoryDetailModel>();
                        while (await reader.ReadAsync())
                        {
                            detailData.Add(new QuizLibCategoryDetailModel
                            {
                                id = reader.GetInt32(0),
                                title = reader.GetString(1),
                                description = reader.IsDBNull(2) ? null : reader.GetString(2),
                                imagePath = reader.IsDBNull(3) ? null : reader.GetString(3),
                                libCategoryId = reader.GetInt32(4),
                                isActive = reader.GetInt32(5)
                            });
                        }

                        // Returning inside the using blocks still disposes the reader, command and
                        // connection before the caller receives the list.
                        return detailData;
                    }

                }

            }
        }

        /// <summary>
        /// Inserts a sub-category detail under the category given by libCategoryId. It reports
        /// Success whenever the procedure runs without an exception, whatever the row count.
        /// </summary>
        public async Task<ResultMessage> InsertLibSubCategoryrDetialsAsync(QuizLibCategoryDetailModel objQuizlibDCategory)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("selsanix_quiz.udspQuizLibCategoryDetailInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    // The ?? (object)DBNull.Value turns a null property into an explicit SQL NULL.
                    // The object cast is needed because string and DBNull share no common type
                    // besides object. Title is typed varchar of size 50, and a size of -1 on the
                    // next two parameters means varchar(max).
                    cmd.Parameters.Add("@title", SqlDbType.VarChar, 50).Value = objQuizlibDCategory.title ?? (object)DBNull.Value;
                    cmd.Parameters.Add("@description", SqlDbType.VarChar, -1).Value = objQuizlibDCategory.description ?? (object)DBNull.Value;
                    cmd.Parameters.Add("@imagePath", SqlDbType.VarChar, -1).Value = objQuizlibDCategory.imagePath ?? (object)DBNull.Value;
                    cmd.Parameters.Add("@libCategoryId", SqlDbType.Int).Value = objQuizlibDCategory.libCategoryId;

                    try
                    {
                        await sql.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = "Library SubCategory Added Successfully" };
                    }
                    catch (Exception ex)
                    {
                        // As in the other inserts, every failure is labelled DuplicateRecord, with
                        // the exception message as the body.
                        return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Adds a document record under the detail identified by libCategoryDetailId, using the
        /// same explicit typing and NULL handling as the sub-category insert. The documentUrl is
        /// taken from the model as given; no file is handled here.
        /// </summary>
        public async Task<ResultMessage> InsertLibCategoryrDetialsAsync(QuizLibDocumentModel objQuizlibDCategory)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("selsanix_quiz.udspQuizLibDocumentInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add("@title", SqlDbType.VarChar, 50).Value = objQuizlibDCategory.title ?? (object)DBNull.Value;
                    cmd.Parameters.Add("@description", SqlDbType.VarChar, -1).Value = objQuizlibDCategory.description ?? (object)DBNull.Value;
                    cmd.Parameters.Add("@documentUrl", SqlDbType.VarChar, -1).Value = objQuizlibDCategory.documentUrl ?? (object)DBNull.Value;
                    cmd.Parameters.Add("@libCategoryDetailId", SqlDbType.Int).Value = objQuizlibDCategory.libCategoryDetailId;                 

                    try
                    {
                        await sql.OpenAsync();
                        await cmd.ExecuteNonQueryAsync();
                        return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody = "Document Added Successfully" };
                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }

        /// <summary>
        /// Lists the documents for one detail id, reading by position: id, title, description,
        /// documentUrl, libCategoryDetailId, downloadStatus and isActive. Title and the three
        /// integer columns must not be NULL. A NULL description or documentUrl becomes null.
        /// </summary>
        public async Task<List<QuizLibDocumentModel>> GetLibraryDocumentDetails(int detailId)
        {
            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("selsanix_quiz.udspQuizLibDocumentList", sql))
                {
                    cmd.CommandText = "selsanix_quiz.udspQuizLibDocumentList";
                    cmd.CommandType = CommandType.StoredProcedure;
                    SqlParameter statId = cmd.CreateParameter();
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.Add(new SqlParameter("@id", detailId));
                    List<QuizLibDocumentDetailModel> response = new List<QuizLibDocumentDetailModel>();

                    await sql.OpenAsync();
                    using (SqlDataReader reader = await cmd.ExecuteReaderAsync())
                    {
                        List<QuizLibDocumentModel> detailData = new List<QuizLibDocumentModel>();
                        while (await reader.ReadAsync())
                        {
                            detailData.Add(new QuizLibDocumentModel
                            {
                                id = reader.GetInt32(0),
                                title = reader.GetString(1),
                                description = reader.IsDBNull(2) ? null : reader.GetString(2),
                                documentUrl = reader.IsDBNull(3) ? null : reader.GetString(3),
                                libCategoryDetailId = reader.GetInt32(4),
                                downloadStatus = reader.GetInt32(5),
                                isActive = reader.GetInt32(6)
                            });
                        }

                        return detailData;
                    }

                }

            }
        }
        /// <summary>
        /// Saves an optional PDF and then records the document detail with the file's relative URL.
        /// The upload runs first so its URL can be passed to the procedure. A failed upload returns
        /// Fail without touching the database, and a failed insert leaves the already written file
        /// in place.
        /// </summary>
        public async Task<ResultMessage> InsertLibDocumentDetialsAsync(QuizLibDocumentDetailModel objQuizlibDocCategory, IFormFile pdfFile)
        {
            
            string pdfUrl = null;

            // A missing file, or one with zero bytes, skips the upload and leaves pdfUrl null for
            // the insert.
            if (pdfFile != null && pdfFile.Length > 0)
            {
                try
                {
                    // Wait for the async upload and get the URL
                    pdfUrl = await UploadPdfAsync(pdfFile);
                }
                catch (System.Exception ex)
                {
                    // Catches both the extension check in UploadPdfAsync and any I/O error while
                    // writing the file.
                    return new ResultMessage
                    {
                        StatusCode = MessageStatus.Fail,
                        MessageBody = "File upload failed: " + ex.Message
                    };
                }
            }


            using (SqlConnection sql = new SqlConnection(_connectionString))
            {
                using (SqlCommand cmd = new SqlCommand("selsanix_quiz.udspQuizLibDocumentDetailInsert", sql))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add(new SqlParameter("@title", objQuizlibDocCategory.title));
                    cmd.Parameters.Add(new SqlParameter("@description", objQuizlibDocCategory.description));
                    cmd.Parameters.Add(new SqlParameter("@documentUrl", pdfUrl));
                    cmd.Parameters.Add(new SqlParameter("@categoryDetailId", objQuizlibDocCategory.categoryDetailId));

                    try
                    {
                        await sql.OpenAsync();
                        int val = await cmd.ExecuteNonQueryAsync();
                        // Follows the same convention as the category insert. Only a negative
                        // count is Success, and then the body is the stored URL under
                        // /Uploads/pdfs. A count of zero or more yields NoRecordFound.
                        if (val < 0)
                        {
                            return new ResultMessage { StatusCode = MessageStatus.Success, MessageBody= pdfUrl };
                        }
                        else
                        { return new ResultMessage { StatusCode = MessageStatus.NoRecordFound, MessageBody = MessageStatus.NoRecordFound }; }
                    }
                    catch (Exception ex)
                    {
                        return new ResultMessage { StatusCode = MessageStatus.DuplicateRecord, MessageBody = ex.Message };
                    }
                }
            }
        }
        /// <summary>
        /// Writes the uploaded file below wwwroot/Uploads/pdfs in the process's current directory
        /// and returns its path relative to the web root.
        /// </summary>
        private async Task<string> UploadPdfAsync(IFormFile file)
        {
            // Only the file name's extension is checked, compared case-insensitively, so
            // "Notes.PDF" passes and "notes.txt" throws. The file content is not inspected.
            if (!string.Equals(Path.GetExtension(file.FileName), ".pdf", StringComparison.OrdinalIgnoreCase))
            {
                throw new InvalidOperationException("Only PDF files are allowed.");
            }

            string uploadPath = Path.Combine(Directory.GetCurrentDirectory(), "wwwroot", "Uploads", "pdfs");

            // CreateDirectory also creates any missing parent folders, so the first upload on a
            // fresh deployment builds the whole path.
            if (!Directory.Exists(uploadPath))
            {
                Directory.CreateDirectory(uploadPath);
            }

            // Path.GetFileName drops any directory part of the client-supplied name. The GUID in
            // "N" format, 32 hex digits without hyphens, gives each stored name a unique prefix.
            // For "Notes.PDF" the result is 32 hex digits, a hyphen, then "Notes.PDF".
            string fileName = Guid.NewGuid().ToString("N") + "-" + Path.GetFileName(file.FileName);
            string filePath = Path.Combine(uploadPath, fileName);
            // FileMode.Create replaces any file with the same name. The GUID prefix makes such a
            // match with an earlier upload practically impossible.
            using (var fileStream = new FileStream(filePath, FileMode.Create))
            {
                await file.CopyToAsync(fileStream);
            }

            // The returned value uses forward slashes and starts at /Uploads, matching the folder
            // under wwwroot rather than the full disk path held in filePath.
            return "/Uploads/pdfs/" + fileName;
        }

    }
}
