CREATE TABLE IF NOT EXISTS Users (
    UserId INT AUTO_INCREMENT PRIMARY KEY,
    UserName VARCHAR(100) NOT NULL,
    EmailId VARCHAR(200) NULL,
    PhoneNumber VARCHAR(20) NULL,
    CompanyId INT NULL,
    RoleIds VARCHAR(100) NULL,
    Active BOOLEAN NOT NULL DEFAULT 1,
    PasswordHash VARBINARY(255) NULL,
    PasswordSalt VARBINARY(255) NULL,
    Name VARCHAR(200) NULL,
    DOB DATE NULL,
    ProfilePic_Url VARCHAR(500) NULL,
    CreatedUserId INT NULL,
    UNIQUE KEY UQ_Users_UserName (UserName)
);
